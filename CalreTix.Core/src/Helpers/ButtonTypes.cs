/*
 * Turns a ButtonType value into a string equal to its member name, so these strings have to stay
 * in step with the enum. Any value without a case falls back to "DisabledButton".
 */
using CalreTix.Core.Enums;

namespace CalreTix.Core.Helpers
{
    public static class ButtonTypes
    {
        /// <summary>
        /// A new ButtonType member returns "DisabledButton" until a matching case is added here, so
        /// callers get that string instead of an error.
        /// </summary>
        public static string GetButtonType(ButtonType buttonType)
        {
            switch (buttonType)
            {
                case ButtonType.PrimaryOrangeButton:
                    return "PrimaryOrangeButton";
                case ButtonType.DisabledButton:
                    return "DisabledButton";
                case ButtonType.ImageButton:
                    return "ImageButton";
                case ButtonType.AddImageButton:
                    return "AddImageButton";
                case ButtonType.PrimaryButton:
                    return "PrimaryButton";
                case ButtonType.SecondaryButton:
                    return "SecondaryButton";
                case ButtonType.UploadButton:
                    return "UploadButton";
                case ButtonType.DashedBorderButton:
                    return "DashedBorderButton";
                case ButtonType.RoundDashedBorderButton:
                    return "RoundDashedBorderButton";
                case ButtonType.ButtonWithoutBorder:
                    return "ButtonWithoutBorder";
                case ButtonType.EditButton:
                    return "EditButton";
                case ButtonType.DocumentNameButton:
                    return "DocumentNameButton";
                case ButtonType.AnscestorCardView:
                    return "AnscestorCardView";
                case ButtonType.ListPickerDisabledButton:
                    return "ListPickerDisabledButton";
                case ButtonType.ListPickerPrimaryOrangeButton:
                    return "ListPickerPrimaryOrangeButton";
                // Also reached when an undefined numeric value is cast to ButtonType.
                default:
                    return "DisabledButton";
            }
        }
    }
}
