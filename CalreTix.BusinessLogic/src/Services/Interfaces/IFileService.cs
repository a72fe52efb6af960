namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IFileService
    /// </summary>
    public interface IFileService
    {
        /// <summary>
        /// Saves the open PDF asynchronous.
        /// </summary>
         Task SaveOpenPdfAsync(byte[] fileData, string fileName);
        /// <summary>
        /// Unlike SaveOpenPdfAsync, this is not limited by name to PDFs.
        /// </summary>
        Task SaveAndOpenFileAsync(byte[] fileData, string fileName);
        /// <summary>
        /// Gets the resource text.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        Task<string> GetResText(string key);

        /// <summary>
        /// Reports success as a bool instead of throwing.
        /// </summary>
        bool WriteResFile(string json);

        /// <summary>
        /// Reports success as a bool, like WriteResFile.
        /// </summary>
        bool RemoveResFile();
    }
}
