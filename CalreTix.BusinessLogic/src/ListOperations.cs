/*
 * Six list operations, explicitly valued 0 to 5, so reordering keeps numbers.
 */
namespace CalreTix.BusinessLogic
{
    public enum ListOperations
    {
        Insert = 0,
        Delete = 1,
        Add = 2,
        Added = 3,
        Remove = 4,
        Removed = 5
    }
}
