/*
 * Base of a chain of load handlers: each handler acts on the events it recognises and otherwise
 * forwards the call to the successor set through SetSuccessor. It also supplies helpers for
 * reading a field's response interfaces.
 */
namespace CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;

using BaseBlockModel = BlockModels.BaseBlockModel;
using BusinessLogic.Models.Onboarding;
using Models.Parameters;

public abstract class LoadHandler
{
    /// <summary>
    /// Null ends the chain, and the last handler then returns its own default result.
    /// </summary>
    protected LoadHandler? Successor;

    public abstract Task<GenericReturn> HandleRequestAsync(string loadEventName, OnboardingHandelModelParameter onboardingHandelModelParameter);

    public void SetSuccessor(LoadHandler successor)
    {
        Successor = successor;
    }

    public bool IsInterfaceTypePresent(BaseBlockModel BaseBlockModel, string type)
    {
        // A substring test, so any ResInterface text that contains type matches.
        return !string.IsNullOrEmpty(BaseBlockModel.Item.ResInterface) && BaseBlockModel.Item.ResInterface.Contains(type);
    }

    protected string GetConcatinatedValues(List<BaseBlockModel> fieldBindableModelList, ResInterfaceModel interfaceModel)
    {
        var concatinatedSpace = string.Empty;
        if (interfaceModel != null)
        {
            var conncateList = interfaceModel.Action.Split(BusinessLogic.Constants.MivarexSeparator, StringSplitOptions.None);
            if (conncateList != null && conncateList.Any())
            {
                foreach (var concateItem in conncateList)
                {
                    var concentedField = fieldBindableModelList.FirstOrDefault(x => x.No.ToString() == concateItem);
                    if (concentedField != null && !string.IsNullOrEmpty(concentedField.Text))
                    {
                        // Each non-empty Text is followed by a space, so fields "Main" and
                        // "Street" give "Main Street " with a trailing space; unmatched ids and
                        // empty texts are skipped, and a null interface yields an empty string.
                        concatinatedSpace += concentedField.Text + " ";
                    }
                }
            }
        }

        return concatinatedSpace;
    }
}
