/*
 * Exposes a selected file to the view as bindable state: a shortened file name, text and
 * background colours from IColors, a placeholder and a preview flag. Taps are relayed to
 * PreviewDocumentCommand and RemoveAttachCommand, which the owner assigns. UpdateProperies
 * refreshes Text and Placeholder after the base update.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Helpers;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Graphics;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    public partial class SelectedFileViewControlBlockModel : BaseBlockModel
    {
        /// <summary>
        /// The toolkit generates a public Placeholder property from this field, so the class must
        /// stay partial.
        /// </summary>
        [ObservableProperty]
        private string placeholder;

        [ObservableProperty]
        private bool isPreviewAvailable;
        /// <summary>
        /// Holds the shortened name: the setter truncates non-empty values to
        /// Constants.FileLength15 and stores null or empty as given, so the full name is not kept
        /// here.
        /// </summary>
        private string _fileName;
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    value = FileNameTrailTruncate.GetTailTruncatedDocumentName(value, Constants.FileLength15);
                }
                SetProperty(ref _fileName, value);
            }
        }

        private Color _fileNameTextColor;
        public Color FileNameTextColor
        {
            get
            {
                return _fileNameTextColor;
            }
            set
            {
                SetProperty(ref _fileNameTextColor, value);
            }
        }

        private Color _layoutBackgroundColor;
        public Color LayoutBackgroundColor
        {
            get
            {
                return _layoutBackgroundColor;
            }
            set
            {
                SetProperty(ref _layoutBackgroundColor, value);
            }
        }

        public SelectedFileViewControlBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            FileNameTextColor = colors.PrimaryBlue;
            LayoutBackgroundColor = colors.BgColor;
        }

        #region Commands
        /// <summary>
        /// The owner assigns both after construction; while one is null, its relayed tap does
        /// nothing because Execute is called null-conditionally.
        /// </summary>
        public ICommand PreviewDocumentCommand { get; set; }
        public ICommand RemoveAttachCommand { get; set; }

        /// <summary>
        /// The toolkit generates a command property named after this method for the view to bind;
        /// it passes a null parameter on.
        /// </summary>
        [RelayCommand]
        private void PreviewDocument_Tapped()
        {
            PreviewDocumentCommand?.Execute(null);
        }

        [RelayCommand]
        private void RemoveAttach_Tapped()
        {
            RemoveAttachCommand?.Execute(null);
        }
        #endregion

        /// <summary>
        /// The base update runs first; when SavedDocumentName is null or empty, Text and
        /// Placeholder keep their earlier values.
        /// </summary>
        public override void UpdateProperies()
        {
            base.UpdateProperies();

            if (!string.IsNullOrEmpty(SavedDocumentName))
            {
                Text = SavedDocumentName;
                if (ResInterfaceList != null && ResInterfaceList.Count > 0)
                {
                    // Only the first entry whose Type equals "Header" exactly is used, and its
                    // Action is the localization key; with no such entry, Placeholder is left
                    // unchanged.
                    if (ResInterfaceList.Exists(x => x.Type == "Header"))
                    {
                        Placeholder = LocalizationService.GetLocalizedString(ResInterfaceList.Find(x => x.Type == "Header").Action);
                    }
                }
            }
        }
    }
}
