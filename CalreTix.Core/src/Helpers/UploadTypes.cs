/*
 * Maps an UploadType value to a string equal to its member name. Values without a case return
 * "SelectFileAndTakePhoto".
 */
using CalreTix.Core.Enums;

namespace CalreTix.Core.Helpers
{
    public static class UploadTypes
    {
        /// <summary>
        /// A new UploadType member needs a case here, otherwise callers get the combined
        /// file-and-photo string without any error.
        /// </summary>
        public static string GetUploadType(UploadType uploadType)
        {
            switch (uploadType)
            {
                case UploadType.SelectFile:
                    return "SelectFile";
                case UploadType.TakePhoto:
                    return "TakePhoto";
                case UploadType.SelectFileAndTakePhoto:
                    return "SelectFileAndTakePhoto";
                case UploadType.SelectedFileView:
                    return "SelectedFileView";
                case UploadType.SelectedFileViewWithDescription:
                    return "SelectedFileViewWithDescription";
                case UploadType.AddAttachment:
                    return "AddAttachment";
                case UploadType.CoverLetter:
                    return "CoverLetter";
                default:
                    return "SelectFileAndTakePhoto";
            }
        }
    }
}
