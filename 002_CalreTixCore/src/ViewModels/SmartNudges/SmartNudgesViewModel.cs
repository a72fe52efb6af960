using CalreTix.BusinessLogic.Models.SmartNudges;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.SmartNudges;

/// <summary>
/// The smart nudges: a tour of the app's features, one step at a time.
/// </summary>
public partial class SmartNudgesViewModel : BaseViewModel<SmartNudgeEssential, bool>
{
    public SmartNudgesViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
    }

    public override void Prepare(SmartNudgeEssential parameter)
    {
    }
}
