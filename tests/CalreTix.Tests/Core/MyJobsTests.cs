/*
 * Opens "My jobs" with each command a caller can pass and checks which tab is selected. It also
 * checks that the three tab flags agree with SelectedTab. Finally it checks that returning from a
 * job detail keeps the tab.
 */
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.SearchJobManagement;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Tests.Core;

/// <summary>
/// "My jobs" through its view model: the tab each caller's command opens.
/// </summary>
public class MyJobsTests
{
    [Fact]
    public void The_callers_command_picks_the_tab()
    {
        using var host = new ViewModelHost();
        var myJobs = host.Get<SavedJobViewModel>();
        // Commands map to the tab they open. The save and favourite family, and Unknown, open
        // Saved; History, SelmeTec and Applied open Applied; ReEngageJobs and Recommended open
        // Recommended.
        var expected = new Dictionary<JobCommandType, JobCommandType>
        {
            { JobCommandType.Save, JobCommandType.Saved },
            { JobCommandType.Saved, JobCommandType.Saved },
            { JobCommandType.FavouriteJobs, JobCommandType.Saved },
            { JobCommandType.MyJob, JobCommandType.Saved },
            { JobCommandType.Unknown, JobCommandType.Saved },
            { JobCommandType.History, JobCommandType.Applied },
            { JobCommandType.SelmeTec, JobCommandType.Applied },
            { JobCommandType.Applied, JobCommandType.Applied },
            { JobCommandType.ReEngageJobs, JobCommandType.Recommended },
            { JobCommandType.Recommended, JobCommandType.Recommended }
        };

        // The same view model is reused, so each ApplyQueryAttributes call must set the tab afresh
        // rather than keep the last one.
        foreach (var (command, tab) in expected)
        {
            myJobs.ApplyQueryAttributes(new Dictionary<string, object> { { nameof(SavedJobsParameterModel), new SavedJobsParameterModel(command) } });
            // The command is part of the compared tuple so a failure message names the command
            // that chose the wrong tab.
            Assert.Equal((command, tab), (command, myJobs.SelectedTab));
            Assert.Equal((tab == JobCommandType.Saved, tab == JobCommandType.Applied, tab == JobCommandType.Recommended), (myJobs.IsSavedTabSelected, myJobs.IsAppliedTabSelected, myJobs.IsRecommendedTabSelected));
        }

        // Coming back from a job keeps the tab.
        myJobs.ApplyQueryAttributes(new Dictionary<string, object> { { "ReturnValue", true }, { "ReturnFrom", nameof(SearchJobDetailViewModel) } });
        // Recommended is the tab left by the last command the loop applied, and the return
        // parameters do not change it.
        Assert.Equal(JobCommandType.Recommended, myJobs.SelectedTab);
    }
}
