namespace CalreTix.Core.Enums
{
    /// <summary>
    /// Numbers of the onboarding form's windows (OnboardingStepBindableModel.WindowNo).
    /// </summary>
    public enum Window
    {
        DisabilitiesDetails = 12,
        Foreigners = 14
    }
}
