/*
 * Wraps a single Dni string, bound from JSON by its property name.
 */
namespace CalreTix.BusinessLogic.Models.Profile
{
    public class NationalIdModel
    {
        public string Dni { get; set; }
    }
}
