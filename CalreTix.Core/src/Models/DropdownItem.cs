/*
 * Plain item with an image source and text; it carries no SQLite attributes.
 */
namespace CalreTix.Core.Models
{
    public class DropdownItem
    {
        public string ImageSource { get; set; }
        public string Text { get; set; }
    }
}
