/*
 * Carries a document category item, a flag for when only one category exists, and an optional
 * country code.
 */
using CalreTix.Core.Models.Bindable;

namespace CalreTix.Core.Models.Parameters
{
    public class DocumentTypeParameterModel
    {
        public DocumentCatgoryItemBindableModel DocumentCatgoryItemBindableModel { get; set; }

        public bool IsOnlyOneCategory { get; set; }

        public string? CountryCode { get; set; }
    }
}
