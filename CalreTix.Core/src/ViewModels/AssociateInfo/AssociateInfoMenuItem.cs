/*
 * One entry of the associate information menu: its text, icon and target URL, plus link and web
 * view defaults of Internal and Child unless metadata overrides them.
 */
using CalreTix.BusinessLogic;

namespace CalreTix.Core.ViewModels.AssociateInfo
{
    public class AssociateInfoMenuItem
    {
        public string? Title { get; set; }
        public string? Image { get; set; }
        public string? NavigationUrl { get; set; }
        public string? Header { get; set; }
        public LinkTypes LinkType { get; set; } = LinkTypes.Internal;
        public WebViewTypes WebViewType { get; set; } = WebViewTypes.Child;
    }
}
