/*
 * Calls the document API endpoints through the shared REST client for categories, listing, upload,
 * background processing, download and delete. The uploaded CV list is the one cached call. It
 * checks the cache service under the fixed LatestCv key first and calls the API only when the
 * cache returns nothing, then stores the fresh response as JSON. That latest CV response is also
 * kept on the DocumenListResponse property.
 */
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Services.Interfaces;
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Services
{
    public class DocumentService : BaseApiService, IDocumentService
    {
        ICacheService _cacheService;
        /// <summary>
        /// Holds the last result of GetUplodedCv, whether it came from the cache or from the API.
        /// </summary>
        DocumenListResponse _documentListResponse;
        public DocumentService(IRestApiClient restApiClient, IConfigurationService configurationService, ICacheService cacheService) : base(restApiClient, configurationService)
        {
            _cacheService = cacheService;
        }

        #region Get (Document Category List)
        public async Task<List<DocumentCategoryDetails>> GetDocumentCategory(string userType, string locale, string appVersion)
        {
            // Values are inserted into the query as given, without URL encoding; e.g. user type X,
            // locale en and version 1.2 give ?UserType=X&locale=en&appVersion=1.2.
            var url = $"{Constants.ApiConstants.GetDocumentCategory}?UserType={userType}" +
                $"&locale={locale}&appVersion={appVersion}";
            return await RestApiClient.GetAsync<List<DocumentCategoryDetails>>(url);
        }
        #endregion


        //cache
        public DocumenListResponse DocumenListResponse
        {
            get { return _documentListResponse; }
            set { _documentListResponse = value; }
        }
        public async Task<DocumenListResponse> GetUplodedCv(string clearPage)
        {
            // clearPage is forwarded unchanged to the cache service together with the LatestCv
            // key.
            string responseStr = await _cacheService.GetCacheDetail("LatestCv", clearPage);

            // A null or empty cached string counts as a miss.
            if (!String.IsNullOrEmpty(responseStr))
            {
                DocumenListResponse = JsonConvert.DeserializeObject<DocumenListResponse>(responseStr);
            }
            else
            {
                string getPath = Constants.ApiConstants.GetUplodedCv ?? "";
                // A null API response is stored in the property but not cached, so the next call
                // asks the API again.
                DocumenListResponse = await RestApiClient.GetAsync<DocumenListResponse>(getPath);
                var requestString = JsonConvert.SerializeObject(DocumenListResponse);
                if (DocumenListResponse != null)
                {
                    await _cacheService.SetCacheDetail("LatestCv", requestString);//Save
                }
            }
            return DocumenListResponse;
        }

        #region Create (Uploading new document)
        public async Task<string?> ProcessDocument(UploadDocumentRequest uploadDocumentRequest)
        {
            // Posts to the shared background-processing endpoint with processDocument as the extra
            // argument; ExpensesService uses the same endpoint with its own value.
            return await RestApiClient.PostAsync<UploadDocumentRequest, String>(Constants.ApiConstants.ProcessDataBackground, uploadDocumentRequest, "processDocument");
        }
        public async Task<List<UploadDocumentResponse>?> UploadDocument(UploadDocumentRequest uploadDocumentRequest)
        {
            return await RestApiClient.PostAsync<UploadDocumentRequest, List<UploadDocumentResponse>>(Constants.ApiConstants.UploadDocument, uploadDocumentRequest);
        }
        #endregion

        #region Get (Document List )
        public async Task<DocumenListResponse> GetDocumentList(string documentSystemSource)
        {
            // documentSystemSource is appended as documentSourceApplication without encoding.
            string getPath = Constants.ApiConstants.GetDocumentList + "?documentSourceApplication=" + documentSystemSource;
            return await RestApiClient.GetAsync<DocumenListResponse>(getPath);
        }
        #endregion

        #region Get (Downloaded document)
        public async Task<DownLoadDocumentResponse> GetDownLoadDocument(DocumentRequest documentRequest)
        {
            // Download uses POST so that the request model travels in the body.
            return await RestApiClient.PostAsync<DocumentRequest, DownLoadDocumentResponse>(Constants.ApiConstants.DownloadDocument, documentRequest);
        }
        #endregion

        #region delete document
        /// <summary>
        /// Delete is also sent as a POST with the request model, not as an HTTP DELETE.
        /// </summary>
        public async Task<string> DeleteDocument(DocumentRequest documentRequest)
        {
            return await RestApiClient.PostAsync<DocumentRequest, string>(Constants.ApiConstants.DeleteDocument, documentRequest);
        }
        #endregion
    }
}
