/*
 * Holds a switch's selected state and its associated item, typed as object.
 */
namespace CalreTix.Core.Models.Parameters
{
    public class SwitchParameter
    {
        public bool IsSelected { get; set; }

        public object SelectedItem { get; set; }
    }
}
