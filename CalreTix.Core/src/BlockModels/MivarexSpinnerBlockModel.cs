/*
 * Holds a text value stepped up or down by one through two commands. The text is parsed as an int
 * when ValueType is Number and as a decimal for any other type, then written back as a string.
 * Increment runs only from a non-negative value, and decrement stops at zero. Any parse failure is
 * logged and leaves the text unchanged.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Enums;
using CalreTix.Core.Services.Interfaces;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    public class MivarexSpinnerBlockModel : BaseBlockModel
    {
        private string _spinnerText;
        private bool _isVisible;
        private string _placeholderText;
        private MivarexDataType _valueType;
        public MivarexSpinnerBlockModel(ILocalizationService localizationService, ILogger logger) : base(localizationService, logger)
        {

        }
        public string SpinnerText
        {
            get
            {
                return _spinnerText;
            }

            set
            {
                // Null is ignored, so the text can never become null through this setter; an empty
                // string is accepted and later counts as zero.
                if (value != null && _spinnerText != value)
                {
                    SetProperty(ref _spinnerText, value);
                }
            }

        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        public string PlaceholderText
        {
            get { return _placeholderText; }
            set { SetProperty(ref _placeholderText, value); }
        }

        public MivarexDataType ValueType
        {
            get { return _valueType; }
            set { SetProperty(ref _valueType, value); }
        }

        /// <summary>
        /// An empty text counts as zero, so it becomes "1". "4" becomes "5", a decimal "1.5"
        /// becomes "2.5", and "-2" stays as it is. At int.MaxValue the addition wraps to a negative
        /// number in the default unchecked context, which the second check turns into "0".
        /// </summary>
        public void OnIncrementIconButton_Tapped()
        {
            try
            {
                if (ValueType == MivarexDataType.Number)
                {
                    int number = !string.IsNullOrEmpty(SpinnerText) ? Convert.ToInt32(SpinnerText) : 0;
                    if (number >= 0)
                    {
                        number += 1;
                        SpinnerText = number >= 0 ? number.ToString() : "0";
                    }
                }
                else
                {
                    decimal number = !string.IsNullOrEmpty(SpinnerText) ? Convert.ToDecimal(SpinnerText) : 0.0M;
                    if (number >= 0.0M)
                    {
                        number += 1;
                        SpinnerText = number >= 0.0M ? number.ToString() : "0";
                    }
                }
                
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            
        }

        /// <summary>
        /// "3" becomes "2", and "0" or an empty text stays unchanged. A decimal "0.5" steps to
        /// -0.5, which the second check replaces with "0". A non-numeric text such as "abc" throws
        /// in Convert and is only logged.
        /// </summary>
        public void OnDecrementIconButton_Tapped()
        {
            try
            {
                if (ValueType == MivarexDataType.Number)
                {
                    int number = !string.IsNullOrEmpty(SpinnerText) ? Convert.ToInt32(SpinnerText) : 0;
                    if (number > 0)
                    {
                        number -= 1;
                        SpinnerText = number >= 0 ? number.ToString() : "0";
                    }
                }
                else
                {
                    decimal number = !string.IsNullOrEmpty(SpinnerText) ? Convert.ToDecimal(SpinnerText) : 0.0M;
                    if (number > 0.0M)
                    {
                        number -= 1;
                        SpinnerText = number >= 0.0M ? number.ToString() : "0";
                    }
                }
                
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
           
        }
        /// <summary>
        /// Each read wraps the tap handler in a new Command; the commands take no parameter and are
        /// always executable.
        /// </summary>
        public ICommand OnDecrementIconButton => new Microsoft.Maui.Controls.Command(OnDecrementIconButton_Tapped);

        public ICommand OnIncrementIconButton => new Microsoft.Maui.Controls.Command(OnIncrementIconButton_Tapped);
    }
}
