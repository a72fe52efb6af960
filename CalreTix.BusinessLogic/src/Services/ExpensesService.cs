/*
 * Wraps the expense API endpoints for contracts, declaration entities, declaration lists, single
 * declarations, deletion, attachment download and saving, plus queuing a declaration for
 * background processing. Each method builds a path from the API constants and adds query
 * parameters. It returns the REST client's deserialized result unchanged, so null and error
 * handling come from the REST client.
 */
using CalreTix.BusinessLogic.Models.Expenses;
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.BusinessLogic.Services
{
    public class ExpensesService : BaseApiService, IExpensesService
    {
        public ExpensesService(IRestApiClient restApiClient, IConfigurationService configurationService)
            : base(restApiClient, configurationService)
        {
        }

        #region Get Expenses Contracts
        public async Task<ContractsModel?> GetContractListAsync()
        {
            return await RestApiClient.GetAsync<ContractsModel>(Constants.ApiConstants.GetExpensesContractsPath);
        }
        #endregion

        #region Get Declarations Entities
        public async Task<DecalarationEntitiesModel?> GetDeclarationEntitiesByDate(string businessUnit, DateTime startDate, DateTime? endDate = null)
        {
            // Prepare API Path
            string startDateStr = startDate.ToString("yyyy-MM-dd");

            // The start date goes out as From in yyyy-MM-dd form, a four-digit year then two-digit
            // month and day, followed by businessUnit as given.
            return await RestApiClient.GetAsync<DecalarationEntitiesModel>(
                $"{Constants.ApiConstants.GetExpensesDeclarationEntitiesPath}?"
                + $"From={startDateStr}&businessUnit={businessUnit}");
        }
        #endregion

        #region Save expense declaration
        public async Task<SaveDeclarationModel?> SaveExpenseDeclaration(DeclarationUploadModel model)
        {
            // The saved declaration comes back from the API as a SaveDeclarationModel.
            string saveDeclarationApiPath = Constants.ApiConstants.SaveExpenseDeclaration;
            return await RestApiClient.PostAsync<DeclarationUploadModel, SaveDeclarationModel>(saveDeclarationApiPath, model);
        }
        #endregion

        #region Get Declarations List By Date
        public async Task<DeclarationsModel>? GetDeclarationListAsync(DateTime startDate, DateTime endDate)
        {
            // Prepare API Path
            string startDateStr = startDate.ToString("yyyy-MM-dd");
            // Both bounds use the same yyyy-MM-dd format and are sent as From and To.
            string endDateStr = endDate.ToString("yyyy-MM-dd");

            return await RestApiClient.GetAsync<DeclarationsModel>(
                $"{Constants.ApiConstants.GetExpenseDeclarationListPath}?"
                + $"From={startDateStr}&To={endDateStr}");
        }
        #endregion

        #region Get particular Expense declaration
        /// <summary>
        /// entryNo goes into the query as its decimal text, e.g. 42 gives ?entryNo=42.
        /// </summary>
        public async Task<DeclarationModel?> GetDeclaration(Int32 entryNo)
        {
            // Prepare API Path

            return await RestApiClient.GetAsync<DeclarationModel>(
              $"{Constants.ApiConstants.GetExpenseDeclaration}?"
              + $"entryNo={entryNo}");
        }
        #endregion
        #region Delete particular Expense declaration
        /// <summary>
        /// Uses HTTP DELETE with the entry number in the query and returns the API's nullable bool
        /// unchanged.
        /// </summary>
        public async Task<Boolean?> DeleteDeclaration(Int32 entryNo)
        {
            // Prepare API Path

            return await RestApiClient.DeleteAsync<Boolean?>(
              $"{Constants.ApiConstants.GetExpenseDeclarationDeletePath}?"
              + $"entryNo={entryNo}");
        }
        #endregion
        #region Expense Attchment Download
        public async Task<FileAttachmentModel> DocumentDownloadAsync(string documentId)
        {
            // documentId is appended as given, without encoding.
            string getPath = Constants.ApiConstants.GetDocumentDownloadPath + "?documentid=" + documentId;
            return await RestApiClient.GetAsync<FileAttachmentModel>(getPath);
        }
        #endregion
        #region Background process Payroll and Invoice
        public async Task<string?> ProcessExpenseSubmitAndSave(DeclarationUploadModel payload)
        {
            // Posts to the same background-processing endpoint as document processing, with
            // processsavedeclaration as the extra argument.
            return await RestApiClient.PostAsync<DeclarationUploadModel, String>(Constants.ApiConstants.ProcessDataBackground, payload, "processsavedeclaration");
        }
        #endregion
    }
}
