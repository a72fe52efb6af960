/*
 * Holds a language's name and level as two settable strings.
 */
namespace CalreTix.Core.ViewModels.SearchJobManagement
{
    public class Selectedlanguage

    {
        public string Lanugagename { get; set; }

        public string Lanugagelevel { get; set; }

    }
}
