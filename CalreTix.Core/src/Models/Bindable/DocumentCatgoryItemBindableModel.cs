/*
 * Holds one document category and type entry for binding. Its text, image and selection values
 * each live in their own field and raise their own change through SetProperty. The raw
 * DocumentCategoryDetails is kept in Item.
 */
using CalreTix.BusinessLogic.Models.Document;
using System.Collections.Generic;

namespace CalreTix.Core.Models.Bindable
{
    public class DocumentCatgoryItemBindableModel : BindableBaseModel
    {
        private DocumentCategoryDetails _item;
        private string _documentCategory;
        private string _documentType;
        private string _categoryDescription;
        private string _typeDescription;
        private string _imageResource;
        private bool _isSectionSelected;
        public DocumentCategoryDetails Item
        {
            get => _item;
            set
            {
                // Assigning Item also calls RaiseAllPropertiesChanged, but none of the other
                // properties here read from Item, so they keep their own values and must be set
                // separately.
                SetProperty(ref _item, value);
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so replacing the list raises nothing on
        /// its own.
        /// </summary>
        public List<DocumentCategoryDetails> DocumentCategoryDetailsList { get; set; }

        public string DocumentCategory
        {
            get => _documentCategory;
            set => SetProperty(ref _documentCategory, value);
        }
        public string DocumentType
        {
            get => _documentType;
            set => SetProperty(ref _documentType, value);
        }
        public string CategoryDescription
        {
            get => _categoryDescription;
            set => SetProperty(ref _categoryDescription, value);
        }
        public string TypeDescription
        {
            get => _typeDescription;
            set => SetProperty(ref _typeDescription, value);
        }

        public string ImageResource
        {
            get => _imageResource;
            set => SetProperty(ref _imageResource, value);
        }

        public bool IsSectionSelected
        {
            get => _isSectionSelected;
            set => SetProperty(ref _isSectionSelected, value);
        }

        /// <summary>
        /// Returns DocumentType, which is null until set; controls that render items through
        /// ToString show the type.
        /// </summary>
        public override string ToString()
        {
            return DocumentType;
        }
    }
}
