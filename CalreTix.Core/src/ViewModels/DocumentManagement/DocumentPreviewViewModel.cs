/*
 * Previews a single attachment, either as an image or in a web view. Prepare takes the
 * AttachmentModel. If the model carries both an HTML URL and a header, it switches straight to web
 * view mode, sized to the screen. Otherwise the header becomes the tail-truncated file name, and
 * DocumentPreview chooses the image or web view mode from the file extension. The web view height
 * is the display height in device-independent units minus 170.
 */
#region Using Directives

 using System;
using System.Threading.Tasks;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
   using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Devices;
  
#endregion
 

namespace CalreTix.Core.ViewModels.DocumentManagement

{
    public class DocumentPreviewViewModel : BaseViewModel<AttachmentModel>
    {
        #region Private

        private string _header;
        /// <summary>
        /// Holds the raw file bytes when the attachment is an image; it is null for every other
        /// type.
        /// </summary>
        private byte[] _attachmentImage;
        /// <summary>
        /// A value of 0 collapses the web view while an image is shown.
        /// </summary>
        private double _webViewHeight;
        private string _attachmentUrl;
        private bool _isUrl;
        private readonly IColors _colors;
        #endregion
        #region Public
      
        public AttachmentModel Attachment { get; set; }
        
        
       public string Header
        {
            get { return _header; }
            set
            {
                SetProperty(ref _header, value, nameof(Header));
            }
        }

        public byte[] AttachmentImage
        {
            get { return _attachmentImage; }
            private set
            {
                SetProperty(ref _attachmentImage, value, nameof(AttachmentImage));
            }
        }

        public double WebviewHeight
        {
            get { return _webViewHeight; }
            private set
            {
                SetProperty(ref _webViewHeight, value, nameof(WebviewHeight));
            }
        }

        public string AttachmentUrl
        {
            get { return _attachmentUrl; }
            private set
            {
                SetProperty(ref _attachmentUrl, value, nameof(AttachmentUrl));
            }
        }

        public DocumentPreviewViewModel(IColors colors,
            IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _colors = colors;
            
        }

        public bool IsUrl
        {
            get { return _isUrl; }
            private set
            {
                SetProperty(ref _isUrl, value, nameof(IsUrl));
            }
        }

        #endregion
        public override void Prepare(AttachmentModel documentData)
        {
            Logger.Log("Enter", "Prepare");
            Attachment = documentData;
            // Both the HTML URL and the header must be non-empty; if either is missing, the
            // attachment is treated as a file.
            if (!string.IsNullOrEmpty(Attachment.HtmlUrl) && !string.IsNullOrEmpty(Attachment.Header))
            {
                Header = Attachment.Header;
                this.IsUrl = true;
                // For example, a display 2400 pixels high at density 3 gives 800 units, so the web
                // view height is 630.
                var height = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
                this.WebviewHeight = height - 170;
            }
            else
            {
                // The file name is cut from the end using the length Constants.FileLength15,
                // keeping the header short.
                Header = FileNameTrailTruncate.GetTailTruncatedDocumentName(documentData?.FileName, Constants.FileLength15);
                DocumentPreview();
            }
            Logger.Log("Exit", "Prepare");
        }
        protected override async Task ReloadAsync()
        {
            Logger.Log("Enter", "ReloadAsync");
            await Initialize();
            Logger.Log("Exit", "ReloadAsync");
        }


        /// <summary>
        /// No data is loaded here; everything is set up in Prepare.
        /// </summary>
        public override async Task Initialize()
        {

            Logger.Log("Enter", "Initialize");
            await base.Initialize();
            Logger.Log("Exit", "Initialize");
        }

        /// <summary>
        /// IsUrl, AttachmentImage and AttachmentUrl are reset first, so nothing carries over from
        /// an earlier call. The jpeg, jpg, png, heic and heif extensions bind the bytes and
        /// collapse the web view. The pdf, docx, doc, text and xlsx extensions switch to the web
        /// view at screen height minus 170. Any other extension leaves both cleared. The extensions
        /// are compared with Equals, which is case-sensitive.
        /// </summary>
        public void DocumentPreview()
        {
            Logger.Log("Enter", "DocumentPreview");
            var height = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
            this.IsUrl = false;
            this.AttachmentImage = null;
            this.AttachmentUrl = string.Empty;
            if (Attachment.FileExtension.Equals(FileFormats.Instance.JpegExtension) || Attachment.FileExtension.Equals(FileFormats.Instance.JpgExtension) || Attachment.FileExtension.Equals(FileFormats.Instance.PngExtension) ||
                Attachment.FileExtension.Equals(FileFormats.Instance.HeicExtension) || Attachment.FileExtension.Equals(FileFormats.Instance.HeifExtension))
            {
                this.AttachmentImage = Attachment.File;
                this.WebviewHeight = 0;
            }
            else if (Attachment.FileExtension.Equals(FileFormats.Instance.PdfExtension) || Attachment.FileExtension.Equals(FileFormats.Instance.DocxExtension) || Attachment.FileExtension.Equals(FileFormats.Instance.DocExtension)
                || Attachment.FileExtension.Equals(FileFormats.Instance.TextExtension) || Attachment.FileExtension.Equals(FileFormats.Instance.XlsxExtension))
            {
                this.IsUrl = true;

                this.WebviewHeight = height - 170;
            }
            Logger.Log("Exit", "DocumentPreview");
        }
       
  
  
    }
}
