using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.SearchJobManagement;

/// <summary>
/// My jobs: saved, applied and recommended jobs.
/// </summary>
public partial class SavedJobViewModel : BaseViewModel<SavedJobsParameterModel>
{
    public SavedJobViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
    }

    public override void Prepare(SavedJobsParameterModel parameter)
    {
    }
}
