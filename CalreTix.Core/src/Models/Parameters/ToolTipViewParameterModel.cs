/*
 * Describes a tooltip: its message and whether it shows a close button, closes on a background tap
 * and closes by itself.
 */
namespace CalreTix.Core.Models.Parameters
{
    public class ToolTipViewParameterModel
    {
        /// <summary>
        /// By default the close button is hidden, background taps do not close it and it closes
        /// automatically.
        /// </summary>
        public ToolTipViewParameterModel(string messageText, bool isCloseVisible= false, bool isBackgroudtapCloseEnabled = false, bool isAutoClose = true)
        {
            IsCloseVisible = isCloseVisible;
            MessageText = messageText;
            IsBackgroudtapCloseEnabled=isBackgroudtapCloseEnabled;
            IsAutoClose = isAutoClose;
        }
        public bool IsAutoClose { get; set; }

        public bool IsCloseVisible { get; set; }

        public string MessageText { get; set; }

        public bool IsBackgroudtapCloseEnabled { get; set; }
    }
}
