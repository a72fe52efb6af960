/*
 * Four template kinds; DateRangeTemplate is 0, the others implicitly 1, 2, 3.
 */
namespace CalreTix.BusinessLogic.Models.Expenses
{
    /// <summary>
    /// MivarexDataTemplate
    /// </summary>
    public enum MivarexDataTemplate
    {
        DateRangeTemplate = 0,

        StatusTemplate,

        CircularCategories,

        RadioGroup
    }
}
