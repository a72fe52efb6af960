namespace CalreTix.Core;

public static class StringConstants
{
    public const string Enter = nameof(Enter);
    public const string Exit = nameof(Exit);
    public const string SortOrder = nameof(SortOrder);
    public const string CollapseAll = nameof(CollapseAll);
    public const string ExpandAll = nameof(ExpandAll);

    /// <summary>
    /// The filter category keys selected when a search starts with none chosen.
    /// </summary>
    public const string DefaultIndustry = nameof(DefaultIndustry);
    public const string DefaultSpecialization = nameof(DefaultSpecialization);
}
