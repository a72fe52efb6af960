using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CommunityToolkit.Mvvm.Messaging;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Tests.Core;

/// <summary>
/// "My jobs" through its view model, with the real job service on a loopback server.
/// </summary>
public class MyJobsTests
{
    private const string TwoJobs = "{\"jobsItems\":[{\"jobID\":\"J1\",\"jobItemID\":\"item-1\",\"jobTitle\":\"Nurse\",\"isSaved\":true},"
        + "{\"jobID\":\"J2\",\"jobItemID\":\"item-2\",\"jobTitle\":\"Driver\",\"isSaved\":true}],\"totalNumberOfPosition\":2}";

    [Fact]
    public void The_callers_command_picks_the_tab()
    {
        using var host = new ViewModelHost();
        var myJobs = host.Get<SavedJobViewModel>();
        var expected = new Dictionary<JobCommandType, JobCommandType>
        {
            { JobCommandType.Save, JobCommandType.Saved },
            { JobCommandType.Saved, JobCommandType.Saved },
            { JobCommandType.FavouriteJobs, JobCommandType.Saved },
            { JobCommandType.SelmeTec, JobCommandType.Saved },
            { JobCommandType.MyJob, JobCommandType.Saved },
            { JobCommandType.Unknown, JobCommandType.Saved },
            { JobCommandType.History, JobCommandType.Applied },
            { JobCommandType.Applied, JobCommandType.Applied },
            { JobCommandType.ReEngageJobs, JobCommandType.Recommended },
            { JobCommandType.Recommended, JobCommandType.Recommended }
        };

        foreach (var (command, tab) in expected)
        {
            myJobs.ApplyQueryAttributes(new Dictionary<string, object> { { nameof(SavedJobsParameterModel), new SavedJobsParameterModel(command) } });
            Assert.Equal((command, tab), (command, myJobs.SelectedTab));
            Assert.Equal((tab == JobCommandType.Saved, tab == JobCommandType.Applied, tab == JobCommandType.Recommended), (myJobs.IsSavedTabSelected, myJobs.IsAppliedTabSelected, myJobs.IsRecommendedTabSelected));
        }

        // Coming back from a job keeps the tab.
        myJobs.ApplyQueryAttributes(new Dictionary<string, object> { { "ReturnValue", true }, { "ReturnFrom", nameof(SearchJobDetailViewModel) } });
        Assert.Equal(JobCommandType.Recommended, myJobs.SelectedTab);
    }

    [Fact]
    public async Task Each_tab_lists_its_jobs_and_a_removed_job_leaves_the_saved_list()
    {
        using var host = new ViewModelHost(new Dictionary<string, object> { { "GetCountryDataFromDb", new AppCountries { CountryCode = "ES" } } });
        var myJobs = host.Get<SavedJobViewModel>();
        myJobs.ApplyQueryAttributes(new Dictionary<string, object> { { nameof(SavedJobsParameterModel), new SavedJobsParameterModel(JobCommandType.History) } });

        var applied = host.Answer(TwoJobs);
        await myJobs.Initialize();
        Assert.Equal(("GET", "/jobs/v4/AppliedJobs"), ((await applied).Method, (await applied).PathAndQuery));
        Assert.Equal(2, myJobs.JobList.Count);
        Assert.Equal(NavigationPages.History, myJobs.JobList[0].NavigationPage);

        var recommendedShown = ViewModelHost.Done(myJobs);
        var recommended = host.Answer("{\"jobsItems\":[]}");
        myJobs.RecommendedTabCommand.Execute(null);
        Assert.Equal(("POST", "/jobs/v4/RecommendedJobs"), ((await recommended).Method, (await recommended).PathAndQuery));
        Assert.Contains("\"country\":\"ES\"", (await recommended).Body);
        await recommendedShown;
        Assert.True(myJobs.EmptyViewBlockVM.IsEmpty);

        var savedShown = ViewModelHost.Done(myJobs);
        var saved = host.Answer(TwoJobs);
        myJobs.SavedTabCommand.Execute(null);
        Assert.Equal(("GET", "/jobs/v4/getsavedjobs?pageNumber=1"), ((await saved).Method, (await saved).PathAndQuery));
        await savedShown;
        Assert.Equal(NavigationPages.Saved, myJobs.JobList[0].NavigationPage);

        var nurse = myJobs.JobList[0];
        var removed = ViewModelHost.Done(myJobs);
        var remove = host.Answer("{\"status\":1000}");
        myJobs.RemoveSavedJobCommand.Execute(nurse);
        Assert.Equal(("DELETE", "/jobs/v4/deletejob?jobItemID=item-1&countryCode=ES"), ((await remove).Method, (await remove).PathAndQuery));
        await removed;
        Assert.Equal(("Driver", 1, false), (Assert.Single(myJobs.JobList).JobTitle, myJobs.TotalJobCount, nurse.IsSaved));

        // A job unsaved on its detail page: the saved list is fetched again.
        var refetched = host.Answer(TwoJobs);
        WeakReferenceMessenger.Default.Send(new SavedJobActionModel { ActionType = ListOperations.Remove });
        Assert.Equal("/jobs/v4/getsavedjobs?pageNumber=1", (await refetched).PathAndQuery);
    }
}
