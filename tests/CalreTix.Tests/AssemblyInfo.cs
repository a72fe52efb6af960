// The app keeps process-wide state (the device hooks, the API address setting, MAUI's current
// application), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
