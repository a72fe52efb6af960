/*
 * Asynchronous contract for documents: categories per user type, locale and app version, uploads
 * yielding a list of responses, listing by system source, download, delete and processing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using CalreTix.BusinessLogic.Models.Document;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IDocumentService
    /// </summary>
    public interface IDocumentService
    {
        Task<List<DocumentCategoryDetails>> GetDocumentCategory(string userType, string locale, string appVersion);

        Task<List<UploadDocumentResponse>> UploadDocument(UploadDocumentRequest uploadDocumentRequest);
        Task<DocumenListResponse> GetDocumentList(string documentSystemSource);
        Task<DownLoadDocumentResponse> GetDownLoadDocument(DocumentRequest documentRequest);
        /// <summary>
        /// Delete returns a plain string, not a typed response model.
        /// </summary>
        Task<string> DeleteDocument(DocumentRequest documentRequest);

        Task<DocumenListResponse> GetUplodedCv(string clearCache);
        Task<string> ProcessDocument(UploadDocumentRequest uploadDocumentRequest);
    }
}
