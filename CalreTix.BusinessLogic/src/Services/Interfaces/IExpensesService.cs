/*
 * Asynchronous contract for expense declarations: listing contracts, entities by business unit and
 * date, declarations within a date range, and saving, fetching or deleting by entry number, plus
 * attachment download.
 */
using CalreTix.BusinessLogic.Models.Expenses;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IExpensesService
    /// </summary>
    public interface IExpensesService
    {
        Task<ContractsModel> GetContractListAsync();

        /// <summary>
        /// endDate is null when the caller omits it.
        /// </summary>
        Task<DecalarationEntitiesModel> GetDeclarationEntitiesByDate(string businessUnit, DateTime startDate, DateTime? endDate = null);

        Task<SaveDeclarationModel> SaveExpenseDeclaration(DeclarationUploadModel declaration);

        Task<DeclarationsModel> GetDeclarationListAsync(DateTime startDate, DateTime endDate);

        Task<bool?> DeleteDeclaration(int entryNo);

        Task<DeclarationModel> GetDeclaration(int entryNo);
        Task<FileAttachmentModel> DocumentDownloadAsync(string documentId);
        Task<string> ProcessExpenseSubmitAndSave(DeclarationUploadModel payload);
    }
}
