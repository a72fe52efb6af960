/*
 * Bundles an entry control, a placeholder and MAUI text-changed event arguments into one object.
 */
using Microsoft.Maui.Controls;

namespace CalreTix.Core.BlockModels;

public class TextChangedCustomParam
{
    public object EntryControl { get; set; }
    public object PlaceHolder { get; set; }
    public TextChangedEventArgs EventArgs { get; set; }
}
