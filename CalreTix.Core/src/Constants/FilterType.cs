namespace CalreTix.Core;

/// <summary>
/// How a search filter group is shown (FilterGroupBindableModel.FilterType).
/// </summary>
public static class FilterType
{
    public const int Checkbox = 0;
    public const int Toggle = 1;
    public const int Text = 2;
}
