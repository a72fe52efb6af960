namespace CalreTix.Core.Enums
{
    /// <summary>
    /// Selects the text style of a label. The first member, LabelWithHintText, is the default value
    /// 0.
    /// </summary>
    public enum MivarexLabelType
    {
        /// <summary>
        /// Display large text with grey color
        /// </summary>
        LabelWithHintText,
        /// <summary>
        /// Display Simple single line tect with black color
        /// </summary>
        SingleLineLabel,

        /// <summary>
        /// Display Simple single line aligned right text
        /// </summary>
        SeparatorLabel,

        /// <summary>
        /// Display Simple single line tect with type "Expense Summary Topic"
        /// </summary>
        BottomLabelLink,

        /// <summary>
        /// Display label which will be in the middle of the page with an icon and bigger in size.Font color is black
        /// </summary>
        LabelMessage,

        /// <summary>
        /// Display Large single line label with Gray background
        /// </summary>
        BoxedGrayBackgroundLabel,

        /// <summary>
        /// Display Simple single line tect with type "Expense Summary Topic"
        /// </summary>
        EndLabelLink,

        /// <summary>
        /// Display Simple single line label with Color $34419A (BlueColor)
        /// </summary>
        SingleLineBlueLabel,


        /// <summary>
        /// Display Simple single line label with Color $326bbe (AccountnumberlabelColor)
        /// </summary>
        Accountnumberlabel
    }
}
