/*
 * Turns a captured camera image stream into a PNG attachment and closes the popup, keeping the
 * result in AttachmentModel. A private _captured flag lets CaptureAndSubmitImage build at most one
 * attachment per showing of the view; ViewAppeared resets it, and so does a failed capture.
 * CloseCamera clears AttachmentModel and closes, so the popup ends without an attachment. The
 * image bytes come from ConvertStreamToBytes, and the content type comes from GetMimeType, which
 * looks the extension up in a static, case-insensitive table.
 */
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.Core.Helpers;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Windows.Input;
using CalreTix.BusinessLogic;
#pragma warning disable CS0618 // Type or member is obsolete

namespace CalreTix.Core.ViewModels.DocumentManagement
{
    /// <summary>
    /// Photo popup view model
    /// </summary>
    public class PhotoPopupViewModel : BaseViewModelResult<AttachmentModel>
    {
        private bool _captured;
        private AttachmentModel _attachmentModel;
        public AttachmentModel AttachmentModel
        {
            get => _attachmentModel;
            set
            {
                SetProperty(ref _attachmentModel, value);
                RaisePropertyChanged(nameof(AttachmentModel));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotoPopupViewModel"/> class.
        /// </summary>
        /// <param name="colors">The colors.</param>
        /// <param name="serviceProvider">The service provider.</param>
        public PhotoPopupViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {

        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Each time the view appears, one new capture is allowed, even if an earlier showing
            // already produced an attachment.
            _captured = false;
        }

        /// <summary>
        /// Gets the close camera.
        /// </summary>
        /// <value>
        /// The close camera.
        /// </value>
        public ICommand CloseCamera => new Command(() =>
        {
            // The attachment is cleared before closing, so a cancelled popup carries no image from
            // an earlier capture.
            AttachmentModel = null;
            IsClosePopup = true;
        });

        /// <summary>
        /// Captures the image as an attachment and closes the popup.
        /// </summary>
        public void CaptureAndSubmitImage(Stream image)
        {
            try
            {
                // A repeated call, such as a second shutter event, is logged and ignored while the
                // flag is set, so at most one attachment is built per showing.
                if (_captured)
                {
                    Logger.Log("CaptureAndSubmitImage: Already captured", "CaptureAndSubmitImage");
                    return;
                }
                Logger.Log("CaptureAndSubmitImage: Starts", "CaptureAndSubmitImage");
                // The flag is set before any conversion work, so any call that arrives while this
                // one runs, or after it, returns early until the flag is reset.
                _captured = true;
                byte[] imageBytes = null;
                Stream stream = image;
                imageBytes = ConvertStreamToBytes(stream);
                var uniqueName = DateTime.Now.Ticks.ToString();

                // The size is the byte count divided by Constants.FileLengthInBytes, rounded to
                // two decimals. The cast to double keeps the fraction that integer division would
                // drop.
                AttachmentModel attachment = new AttachmentModel()
                {
                    File = imageBytes,
                    FileName = uniqueName + FileFormats.Instance.PngExtension,
                    FileExtension = FileFormats.Instance.PngExtension,
                    FileNameWithoutExtension = DateTime.Now.Ticks.ToString(),
                    ContentType = GetMimeType(FileFormats.Instance.PngExtension),
                    FileSize = Math.Round(imageBytes.Length / (double)Constants.FileLengthInBytes, 2),
                };

                // The attachment is assigned before IsClosePopup, so it is already in place when
                // the popup is told to close.
                AttachmentModel = attachment;
                Logger.Log("CaptureAndSubmitImage: Close starts", "CaptureAndSubmitImage");
                IsClosePopup = true;
                Logger.Log("CaptureAndSubmitImage: Close Ends", "CaptureAndSubmitImage");
            }
            catch (Exception e)
            {
                // A failure clears the flag so the user can capture again. AttachmentModel keeps
                // whatever value it had before.
                _captured = false;
                Logger.LogException(e, "CaptureAndSubmitImage");
            }
        }

        /// <summary>
        /// It needs a seekable stream because it uses Length, and it
        /// reads until the buffer is full or the stream ends.
        /// </summary>
        private byte[] ConvertStreamToBytes(Stream stream)
        {
            byte[] imageBytes = new byte[stream.Length];
            int offset = 0;
            int read;
            // Read may return fewer bytes than requested, so offset moves forward by each count.
            // With Length 10, a read of 6 and then a read of 4 gives offset 10, and the loop ends.
            // If the stream ends early, Read returns 0 and the remaining bytes stay zero.
            while (offset < imageBytes.Length && (read = stream.Read(imageBytes, offset, imageBytes.Length - offset)) > 0)
            {
                offset += read;
            }

            return imageBytes;
        }

        private string GetMimeType(string extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException(nameof(extension));
            }

            // A bare extension is normalised, so "png" becomes ".png" before the lookup.
            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }

            string mime;

            // The lookup ignores case, so ".PNG" maps to "image/png". Any extension that is not in
            // the table falls back to "application/octet-stream".
            return _mappings.TryGetValue(extension, out mime) ? mime : "application/octet-stream";
        }

        private static IDictionary<string, string> _mappings = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase){
        {".jpe", "image/jpeg"},
        {".jpeg", "image/jpeg"},
        {".jpg", "image/jpeg"},
        {".png", "image/png"},
        {".pnz", "image/png"}};
    }
}
