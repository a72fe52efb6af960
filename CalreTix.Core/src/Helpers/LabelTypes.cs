/*
 * Maps a MivarexLabelType to a string equal to its member name. Values without a case fall back to
 * "LabelWithHintText".
 */
using CalreTix.Core.Enums;


namespace CalreTix.Core.Helpers
{
    public static class LabelTypes
    {
        /// <summary>
        /// The returned strings must match the enum names exactly, including the lowercase spelling
        /// of Accountnumberlabel. A new member without a case returns the default.
        /// </summary>
        public static string GetType(MivarexLabelType mivarexLabelType)
        {
            switch (mivarexLabelType)
            {
                case MivarexLabelType.LabelWithHintText:
                    return "LabelWithHintText";
                case MivarexLabelType.SeparatorLabel:
                    return "SeparatorLabel";
                case MivarexLabelType.SingleLineLabel:
                    return "SingleLineLabel";
                case MivarexLabelType.BottomLabelLink:
                    return "BottomLabelLink";
                case MivarexLabelType.LabelMessage:
                    return "LabelMessage";
                case MivarexLabelType.BoxedGrayBackgroundLabel:
                    return "BoxedGrayBackgroundLabel";
                case MivarexLabelType.EndLabelLink:
                    return "EndLabelLink";
                case MivarexLabelType.SingleLineBlueLabel:
                    return "SingleLineBlueLabel";
                case MivarexLabelType.Accountnumberlabel:
                    return "Accountnumberlabel";
                default:
                    return "LabelWithHintText";
            }
        }
    }
}
