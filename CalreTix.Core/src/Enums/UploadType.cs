namespace CalreTix.Core.Enums
{
    /// <summary>
    /// Chooses which upload or preview control a block renders. SelectFile is the default value 0.
    /// </summary>
    public enum UploadType
    {
        /// <summary>
        /// Select file from storage
        /// </summary>
        SelectFile,

        
        /// <summary>
        /// Take Photo
        /// </summary>
        TakePhoto,

        /// <summary>
        /// Select from file and Take photo
        /// </summary>
        SelectFileAndTakePhoto,

        /// <summary>
        /// Selected File preview control
        /// </summary>
        SelectedFileView,

        /// <summary>
        /// Selected File preview control with DescriptionEditor
        /// </summary>
        SelectedFileViewWithDescription,

        /// <summary>
        /// Add Attachment control
        /// </summary>
        AddAttachment,

        /// <summary>
        /// Cover Letter
        /// </summary>
        CoverLetter
    }
}
