namespace CalreTix.Core.Enums
{
    /// <summary>
    /// Selects the visual style of a button. The first member, ImageButton, is the default value 0.
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// This button looks like  clickable label and an image will appear next to text.
        /// </summary>
        ImageButton,

        /// <summary>
        /// This button looks like a  text Button with a border and an image with no border.
        /// </summary>
        AddImageButton,

        /// <summary>
        /// This button looks like plane text button, with orange background.
        /// </summary>
        PrimaryOrangeButton,

        /// <summary>
        /// This button looks like plane text button, with grey background.
        /// </summary>
        DisabledButton,

        /// <summary>
        /// This button looks like plane text button.
        /// </summary>
        PrimaryButton,

        /// <summary>
        /// This button looks like secondary button with no background and blue border.
        /// </summary>
        SecondaryButton,

        /// <summary>
        /// This button looks like secondary button with no background and blue border.
        /// </summary>
        UploadButton,

        /// <summary>
        /// This button looks like plane text button with border and background.
        /// Example: Upload Document Screen
        /// </summary>
        DashedBorderButton,

        /// <summary>
        /// This button looks plane text button with circular border and background.
        /// </summary>
        RoundDashedBorderButton,

        /// <summary>
        /// This button looks plane text button without border.
        /// </summary>
        ButtonWithoutBorder,

        /// <summary>
        /// This button looks plane text button.
        /// </summary>
        EditButton,

        /// <summary>
        /// This button looks like clickable label.
        /// </summary>
        DocumentNameButton,

        /// <summary>
        /// This button looks like a Card.
        /// </summary>
        AnscestorCardView,

        /// <summary>
        /// This button looks like  like mivarex picker with orange label
        /// </summary>
        ListPickerPrimaryOrangeButton,
        /// <summary>
        /// This button looks like  like mivarex picker with grey label
        /// </summary>
        ListPickerDisabledButton
    }
}
