/*
 * Holds the single list operation chosen for a saved-job action.
 */
using CalreTix.BusinessLogic;

namespace CalreTix.Core.ViewModels.SearchJobManagement;

public class SavedJobActionModel
{
    public ListOperations ActionType { get; set; }
}
