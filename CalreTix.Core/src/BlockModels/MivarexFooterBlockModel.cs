/*
 * Runs a two-tab footer (Home and SelmeTec) from a single selected value. Each tab's icon, text
 * colour and font are bindable properties. Assigning CustomSelectedFooter calls UpdateFooter,
 * which rewrites all six appearance properties together so only one tab looks selected. Taps
 * arrive through the relay commands the toolkit generates from the two tap handlers and are
 * forwarded to HomeCommand or SelmeTecCommand, which the owner assigns. A tap on the tab that is
 * already selected does nothing. The constructor sets only the Home-selected icons, so the colours
 * and fonts keep their defaults until CustomSelectedFooter is first assigned.
 */
using CommunityToolkit.Mvvm.Input;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Enums;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    public partial class MivarexFooterBlockModel : BaseBlockModel
    {
        private MivarexFooter _customSelectedFooter;
        public MivarexFooter CustomSelectedFooter
        {
            get => _customSelectedFooter;
            set
            {
                // UpdateFooter runs on every assignment, even when the value is unchanged, so
                // reassigning the same tab still rewrites all six appearance properties.
                SetProperty(ref _customSelectedFooter, value);
                RaisePropertyChanged(nameof(CustomSelectedFooter));
                UpdateFooter(CustomSelectedFooter);
            }
        }

        /// <summary>
        /// Image names are passed to the view as plain strings. UpdateFooter switches each icon
        /// between its selected and unselected name.
        /// </summary>
        private string _selmeTecImage;
        public string SelmeTecImage
        {
            get => _selmeTecImage;
            set
            {
                SetProperty(ref _selmeTecImage, value);
                RaisePropertyChanged(nameof(SelmeTecImage));
            }
        }

        private string _homeImage;
        public string HomeImage
        {
            get
            {
                return _homeImage;
            }
            set
            {
                SetProperty(ref _homeImage, value);
                RaisePropertyChanged(nameof(HomeImage));
            }
        }

        private bool _isFooterVisible;
        public bool IsFooterVisible
        {
            get => _isFooterVisible;
            set
            {
                SetProperty(ref _isFooterVisible, value);
                RaisePropertyChanged(nameof(IsFooterVisible));
            }
        }

        /// <summary>
        /// The two text colours come from the injected IColors. The selected tab uses DarkGrey and
        /// the other uses DarkGrey75PDark.
        /// </summary>
        private Color _homeTextColor;
        public Color HomeTextColor
        {
            get => _homeTextColor;
            set
            {
                SetProperty(ref _homeTextColor, value);
                RaisePropertyChanged(nameof(HomeTextColor));
            }
        }

        private string _homeFontFamily;
        public string HomeFontFamily
        {
            get => _homeFontFamily;
            set
            {
                SetProperty(ref _homeFontFamily, value);
                RaisePropertyChanged(nameof(HomeFontFamily));
            }
        }

        private Color _selmeTecTextColor;
        public Color SelmeTecTextColor
        {
            get => _selmeTecTextColor;
            set
            {
                SetProperty(ref _selmeTecTextColor, value);
                RaisePropertyChanged(nameof(SelmeTecTextColor));
            }
        }

        /// <summary>
        /// Supplies the colours UpdateFooter assigns. It is read on every footer update, not only
        /// once in the constructor.
        /// </summary>
        private readonly IColors _colors;

        private string _selmeTecFontFamily;
        public string SelmeTecFontFamily
        {
            get => _selmeTecFontFamily;
            set
            {
                SetProperty(ref _selmeTecFontFamily, value);
                RaisePropertyChanged(nameof(SelmeTecFontFamily));
            }
        }

        /// <summary>
        /// Assigned by the owner after construction. The tap handlers call them directly with a
        /// null parameter, so each must be set before the first tap on its tab.
        /// </summary>
        public ICommand SelmeTecCommand { get; set; }
        public ICommand HomeCommand { get; set; }
        public MivarexFooterBlockModel(IColors colors, ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {
            _colors = colors;
            // Only the icons start in the Home-selected state. The text colours and fonts stay
            // unset until CustomSelectedFooter is assigned and UpdateFooter runs.
            HomeImage = "home_selected";
            SelmeTecImage = "selmetecicon";
        }

        [RelayCommand]
        private void TapGestureRecognizer_HomeTapped()
        {
            // A tap on Home while Home is already selected does nothing. Any other selection,
            // including the enum's default value, runs HomeCommand.
            if (CustomSelectedFooter != MivarexFooter.Home)
                HomeCommand.Execute(null);
        }
        /// <summary>
        /// Same rule as the Home tap: the command runs only when My Teldanix is not already the
        /// selected tab, and SelmeTecCommand must be set by then.
        /// </summary>
        [RelayCommand]
        private void TapGestureRecognizer_SelmeTecTapped()
        {
            if (CustomSelectedFooter != MivarexFooter.SelmeTec)
                SelmeTecCommand.Execute(null);
        }
        /// <summary>
        /// Sets the icon, text colour and font of both tabs as one state. Home gets the selected
        /// icon, DarkGrey and Inter-Medium. Any other value selects My Teldanix, so a new enum
        /// member would fall into that branch.
        /// </summary>
        public void UpdateFooter(MivarexFooter selected)
        {
            if (selected == MivarexFooter.Home)
            {
                HomeImage = "home_selected";
                SelmeTecImage = "selmetecicon";
                HomeTextColor = _colors.DarkGrey;
                HomeFontFamily = "Inter-Medium";
                SelmeTecTextColor = _colors.DarkGrey75PDark;
                SelmeTecFontFamily = "Inter-Regular";
                return;
            }

            // This branch mirrors the Home branch with the roles swapped. Home gets the unselected
            // icon, DarkGrey75PDark and Inter-Regular, and SelmeTec gets the selected icon,
            // DarkGrey and Inter-Medium.
            HomeImage = "home_unselect";
            SelmeTecImage = "selmetec_selected";
            HomeTextColor = _colors.DarkGrey75PDark;
            HomeFontFamily = "Inter-Regular";
            SelmeTecTextColor = _colors.DarkGrey;
            SelmeTecFontFamily = "Inter-Medium";
        }
    }
}
