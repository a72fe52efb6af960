/*
 * Holds a picker's selected index and its selected item, typed as object.
 */
namespace CalreTix.Core.Models.Parameters
{
    public class CustomPickerParams
    {
        public int SelectedIndex { get; set; }

        public object SelectedItem { get; set; }
    }
}
