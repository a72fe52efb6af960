// Stands in for the Plugin.StoreReview package (not served here). There is no app store on this
// machine: a review request shows nothing and reports that.
namespace Plugin.StoreReview;

public enum ReviewStatus
{
    NotShown,
    Shown
}

public class CrossStoreReview
{
    public static CrossStoreReview Current { get; } = new();

    public Task<ReviewStatus> RequestReview(bool testMode) => Task.FromResult(ReviewStatus.NotShown);
}
