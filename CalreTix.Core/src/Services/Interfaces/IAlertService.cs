using System.Threading.Tasks;

namespace CalreTix.Core.Services.Interfaces
{
   /// <summary>
   /// Abstraction over UI dialogs and toasts, so view models can show messages without referencing
   /// platform UI types.
   /// </summary>
   public interface IAlertService
    {
        /// <summary>
        /// To show alert with specified title and message.
        /// </summary>
        /// <param name="title">title of the message.</param>
        /// <param name="message">alert message.</param>
        /// <returns>When call finished.</returns>
        Task ShowAlert(string title, string message);

        /// <summary>
        /// To show toast type of alert with specified title and message.
        /// </summary>
        /// <param name="message">alert message.</param>
        void ShowToastAlert(string message);

        /// <summary>
        /// To show confirmation type of alert with specified title and message and with two options.
        /// </summary>
        /// <param name="message">alert message.</param>
        /// <param name="title">alert title.</param>
        /// <param name="buttonText">button text.</param>
        /// <param name="cancelbuttonText">cancel button text.</param>
        /// <returns>boolean status for the users confirmation.</returns>
        Task<bool> ShowConfirmationDialog(string message, string title, string buttonText, string cancelbuttonText);

        /// <summary>
        /// Close the dialog after completed the process.
        /// </summary>
        void CloseDialog();

        /// <summary>
        /// To show information type of alert with specified title and message and with one option.
        /// </summary>
        /// <param name="message">alert message.</param>
        /// <param name="title">alert title.</param>
        /// <param name="okButtonText">ok button text.</param>
        /// <returns>boolean status for the users confirmation.</returns>
        Task<bool> ShowInformationDialog(string message, string title, string okButtonText);
    }
}
