/*
 * Background-process responses pass through a chain of handlers. Each handler checks the
 * response's ProcessMethod and handles the response if it matches its own method name; otherwise
 * it passes the response and the current view model to the successor set with SetSuccessor. A
 * handler that takes a response parses the payload and finds the stored record whose TokenId
 * equals the response's AckID. It acts only while that record is Pending: it marks the record
 * Completed or Failed, saves it, and sends the screen refresh and a toast to the main thread.
 */
using CalreTix.BusinessLogic.Models.BackgroundProcess;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Onboarding.Handler;
using CalreTix.Core.ViewModels.Timesheets;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using CalreTix.Core.Models;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using Newtonsoft.Json;
using CalreTix.Core.ViewModels.Expenses;

namespace CalreTix.Core.ViewModels.BackgroundProcess.Handler
{
    /// <summary>
    /// Base link of the chain. An unmatched response walks the successors until one handler matches
    /// or Successor is null.
    /// </summary>
    public abstract class BackgroundProcessHandler
    {

        /// <summary>
        /// Next handler to try; null ends the chain, and an unmatched response there yields null.
        /// </summary>
        protected BackgroundProcessHandler Successor;
        public void SetSuccessor(BackgroundProcessHandler successor)
        {
            Successor = successor;
        }

        /// <summary>
        /// Both handlers below return null whenever they take the response themselves, so a
        /// non-null result never comes from DayCopyHandler or ExpenseHandler.
        /// </summary>
        public abstract Task<GenericReturn> HandleRequestAsync(BackgroundProcessResponse response, BaseViewModel viewModel);
    }
    /// <summary>
    /// Handles copy-day timesheet results and reports a full, partial or failed copy to the user.
    /// </summary>
    public class DayCopyHandler : BackgroundProcessHandler
    {
        private IMainThreadInvoker _mainThreadInvoker;
        private ISqLiteService _sqLiteService;
        private ILocalizationService _localizationService;
        private INavigationService _navigationService;

        public DayCopyHandler(IMainThreadInvoker mainThreadInvoker, ISqLiteService sqLiteService, ILocalizationService localizationService, INavigationService navigationService)
        {
            _mainThreadInvoker = mainThreadInvoker;
            _sqLiteService = sqLiteService;
            _localizationService = localizationService;
            _navigationService = navigationService;
        }
        public override async Task<GenericReturn> HandleRequestAsync(BackgroundProcessResponse response, BaseViewModel viewModel)
        {
            // This outer try turns any exception into a null result, including one thrown by a
            // successor.
            try
            {
                // The method name must match exactly and case-sensitively; any other value goes to
                // the successor.
                if (response.ProcessMethod == "processcopydaytimesheet")
                {
                    try
                    {
                        // The raw payload is read as text and parsed as CopyTimesheetResponse, and
                        // the parsed object is stored back on CustomResponse. A payload that fails
                        // to parse lands in the inner catch, and nothing is updated.
                        response.CustomResponse = JsonConvert.DeserializeObject<CopyTimesheetResponse>(response.Response.ToString());
                        var timesheetResponse = (CopyTimesheetResponse)response.CustomResponse;
                        // At most one of these is non-null, chosen by the view model's runtime
                        // type. With any other view model both stay null, and only the record and
                        // the toast are handled.
                        var timesheetDetailsViewModel = viewModel is TimesheetDetailsViewModel ? viewModel as TimesheetDetailsViewModel : null;
                        var dashboardViewModel = viewModel is DashboardViewModel ? viewModel as DashboardViewModel : null;
                        var dbList = await _sqLiteService.GetBackgroundProcessDetailsList();

                        // A response whose AckID matches no stored TokenId is ignored, as is one
                        // whose record is no longer Pending. A repeated response for a finished
                        // process therefore changes nothing.
                        if (dbList.Exists(x => x.TokenId == (response.AckID)))
                        {
                            var dbItem = dbList.Where(x => x.TokenId == (response.AckID)).FirstOrDefault();
                            if (dbItem.Status == "Pending")
                            {
                                // A copy counts as done when the body status is 200 or 400 and at
                                // least one day entry has status 200. Every other combination,
                                // including a null CopyTimesheets list, falls through to the
                                // Failed branch below.
                                if (timesheetResponse.StatusCode == "200" || timesheetResponse.StatusCode == "400")
                                {
                                    if (timesheetResponse.CopyTimesheets != null)
                                    {
                                        if (timesheetResponse.CopyTimesheets.Exists(x => x.Status == "200"))
                                        {
                                            // The Completed status is set here but saved only
                                            // inside the main-thread work. This method does not
                                            // await that work, so it returns before the save
                                            // finishes.
                                            dbItem.Status = "Completed";
                                            _mainThreadInvoker.InvokeOnMainThread(async () =>
                                            {
                                                DialogViewParameterModel _dialogViewParameterModel;
                                                await _sqLiteService.SaveBackgroundProcessDetailsAsync(dbItem);
                                                // Body status 200 means every day was copied;
                                                // otherwise (400) the retry toast lists each day
                                                // whose entry status is 400.
                                                if (timesheetResponse.StatusCode == "200")
                                                {
                                                    _dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.ToastOk, null,
                                                        _localizationService.GetLocalizedString("TimesheetCopied"), "");
                                                }
                                                else
                                                {
                                                    var notCopiedDays = string.Empty;
                                                    foreach (var copyTimesheet in timesheetResponse.CopyTimesheets)
                                                    {
                                                        if (copyTimesheet.Status == "400")
                                                        {
                                                            // Each failed DayId is parsed as yyyyMMdd and
                                                            // rendered as day of month plus weekday name,
                                                            // followed by ", ". The text inserted into the
                                                            // localized message therefore ends with a trailing
                                                            // comma and space.
                                                            notCopiedDays += DateTime.ParseExact(copyTimesheet.DayId, "yyyyMMdd", null).ToString("dd dddd") + ", ";
                                                        }
                                                    }
                                                    _dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.ToastRetry, null,
                                                        string.Format(_localizationService.GetLocalizedString("TimesheetNotCopied"), notCopiedDays), "");
                                                }

                                                // On success the details screen hides its progress
                                                // bar, resets its button style and is fully
                                                // reinitialized before the toast appears.
                                                if (timesheetDetailsViewModel != null)
                                                {
                                                    timesheetDetailsViewModel.ShowProgressBar = false;
                                                    timesheetDetailsViewModel.MivarexButtonControlBlockModelVm.ButtonType = Core.Enums.ButtonType.PrimaryOrangeButton;
                                                    await timesheetDetailsViewModel.Initialize();

                                                }
                                                await Task.Delay(500);
                                                if (dashboardViewModel != null)
                                                {
                                                    await dashboardViewModel.LoadBackgroundDetails();
                                                }
                                                // The toast receives the prepared dialog model, and
                                                // PopupClear carries ReturnButton.Close as
                                                // ReturnData; the failure toast below passes false
                                                // instead.
                                                await _navigationService.ShowPopupAsync<ToastPopupViewModel>(i =>
                                                {
                                                    i.Prepare(_dialogViewParameterModel);
                                                }, new PopupClear()
                                                {
                                                    ReturnData = ReturnButton.Close
                                                });
                                            });
                                            // Returning here skips the Failed branch, while the
                                            // dispatched UI work runs on its own.
                                            return null;
                                        }

                                    }
                                }
                                // Reached for any Pending record not accepted as copied above.
                                // Unlike the success path, the Failed status is saved and awaited
                                // before the UI work is dispatched.
                                dbItem.Status = "Failed";
                                await _sqLiteService.SaveBackgroundProcessDetailsAsync(dbItem);
                                _mainThreadInvoker.InvokeOnMainThread(async () =>
                                {
                                    // Errors in this UI work are swallowed inside the lambda, so
                                    // none leave the main-thread dispatch.
                                    try
                                    {
                                        // On failure the details screen is reset but not
                                        // reinitialized, unlike the success path.
                                        if (timesheetDetailsViewModel != null)
                                        {
                                            timesheetDetailsViewModel.ShowProgressBar = false;
                                            timesheetDetailsViewModel.MivarexButtonControlBlockModelVm.ButtonType = Core.Enums.ButtonType.PrimaryOrangeButton;
                                        }
                                        await Task.Delay(500);
                                        var _dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.ToastRetry, null,
                                            _localizationService.GetLocalizedString("TimesheetCopyFailureMessage"), "");
                                        if (dashboardViewModel != null)
                                        {
                                            await dashboardViewModel.LoadBackgroundDetails();
                                        }
                                        await _navigationService.ShowPopupAsync<ToastPopupViewModel>(i =>
                                        {
                                            i.Prepare(_dialogViewParameterModel);
                                        }, new PopupClear()
                                        {
                                            ReturnData = false
                                        });
                                    }
                                    catch (Exception)
                                    {

                                    }
                                });
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                    // Every outcome of a matched response returns null, including parse errors and
                    // ignored records.
                    return null;
                }
                else
                {
                    // Unmatched method names are delegated; with no successor, the response is
                    // dropped and null is returned.
                    if (Successor != null)
                    {
                        return await Successor.HandleRequestAsync(response, viewModel);
                    }
                    return null;
                }
            }
           catch
            {
                return null;
            }

        }
    }

    /// <summary>
    /// Handles save-declaration results for expenses, judging success by the response's HTTP status
    /// code rather than its body.
    /// </summary>
    public class ExpenseHandler : BackgroundProcessHandler
    {
        private IMainThreadInvoker _mainThreadInvoker;
        private ISqLiteService _sqLiteService;
        private ILocalizationService _localizationService;
        private INavigationService _navigationService;

        public ExpenseHandler(IMainThreadInvoker mainThreadInvoker, ISqLiteService sqLiteService, ILocalizationService localizationService, INavigationService navigationService)
        {
            _mainThreadInvoker = mainThreadInvoker;
            _sqLiteService = sqLiteService;
            _localizationService = localizationService;
            _navigationService = navigationService;
        }
        public override async Task<GenericReturn> HandleRequestAsync(BackgroundProcessResponse response, BaseViewModel viewModel)
        {
            try
            {
                // The method name must match exactly and case-sensitively; any other value goes to
                // the successor.
                if (response.ProcessMethod == "processsavedeclaration")
                {
                    try
                    {
                        // The payload is parsed as SaveDeclarationResponse and kept on
                        // CustomResponse. A payload that fails to parse ends in the catch without
                        // touching the stored record.
                        response.CustomResponse = JsonConvert.DeserializeObject<SaveDeclarationResponse>(response.Response.ToString());
                        var expenseHomeViewModel = viewModel is ExpensesHomeViewModel ? viewModel as ExpensesHomeViewModel : null;
                 
                        var dashboardViewModel = viewModel is DashboardViewModel ? viewModel as DashboardViewModel : null;
                        
                        var timesheetResponse = (SaveDeclarationResponse)response.CustomResponse;
                        await Task.Delay(500);
                        var dbList = await _sqLiteService.GetBackgroundProcessDetailsList();
                        // Only a stored record with the matching TokenId that is still Pending is
                        // updated; other responses are ignored.
                        if (dbList.Exists(x => x.TokenId == (response.AckID)))
                        {
                            var dbItem = dbList.Where(x => x.TokenId == (response.AckID)).FirstOrDefault();
                            if (dbItem.Status == "Pending")
                            {
                                // Success depends only on the status being 200 OK. Any other code,
                                // including other 2xx codes such as 201 or 204, marks the record
                                // Failed.
                                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                                {
                                    // Here the Completed status is saved and awaited before the UI
                                    // work is dispatched, unlike the success path of
                                    // DayCopyHandler.
                                    dbItem.Status = "Completed";
                                    await _sqLiteService.SaveBackgroundProcessDetailsAsync(dbItem);
                                    _mainThreadInvoker.InvokeOnMainThread(async () =>
                                    {
                                        // The expenses home screen is reinitialized first; after
                                        // 200 ms the toast text is built and the dashboard list
                                        // reloaded.
                                        if (expenseHomeViewModel != null)
                                        {
                                            await expenseHomeViewModel.Initialize();
                                        }
                                        await Task.Delay(200);
                                        
                                        // The message depends on the record's Header. If it
                                        // contains the localized SubmitExpenseFor text, the toast
                                        // says ExpenseSubmitted; otherwise it says
                                        // ExpenseSavedText.
                                        var _dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.ToastOk, null,
                                            (dbItem.Header.Contains(_localizationService.GetLocalizedString("SubmitExpenseFor"))) ? _localizationService.GetLocalizedString("ExpenseSubmitted") : _localizationService.GetLocalizedString("ExpenseSavedText"),
                                            "");
                                        if (dashboardViewModel != null)
                                        {
                                            await dashboardViewModel.LoadBackgroundDetails();
                                        }
                                    
                                        await _navigationService.ShowPopupAsync<ToastPopupViewModel>(i =>
                                        {
                                            i.Prepare(_dialogViewParameterModel);
                                        }, new PopupClear()
                                        {
                                            ReturnData = ReturnButton.Close
                                        });
                                    });
                                    // The dispatched work is not awaited, so the handler returns
                                    // null at once.
                                    return null;
                                }
                                else
                                {
                                    // Any status other than OK marks and saves the record as
                                    // Failed. The UI then reinitializes the expenses screen,
                                    // reloads the dashboard and shows a retry toast.
                                    dbItem.Status = "Failed";
                                    await _sqLiteService.SaveBackgroundProcessDetailsAsync(dbItem);
                                    _mainThreadInvoker.InvokeOnMainThread(async () =>
                                    {
                                        if (expenseHomeViewModel != null)
                                        {
                                            await expenseHomeViewModel.Initialize();
                                        }
                                        var _dialogViewParameterModel = new DialogViewParameterModel(null, TypeButton.ToastRetry, null,
                                            _localizationService.GetLocalizedString("ExpenseFailureMessage"), "");

                                        if (dashboardViewModel != null)
                                        {
                                            await dashboardViewModel.LoadBackgroundDetails();
                                        }
                                        await _navigationService.ShowPopupAsync<ToastPopupViewModel>(i =>
                                        {
                                            i.Prepare(_dialogViewParameterModel);
                                        }, new PopupClear()
                                        {
                                            ReturnData = ReturnButton.Close
                                        });
                                    });
                                }
                            }
                        }

                    }
                    catch
                    {
                    }
                    // Matched responses always end with null, whatever happened above.
                    return null;
                }
                else
                {
                    // Unmatched method names are delegated; with no successor, the response is
                    // dropped and null is returned.
                    if (Successor != null)
                    {
                        return await Successor.HandleRequestAsync(response, viewModel);
                    }
                    return null;
                }
            }
            catch
            {
                return null;
            }

        }
    }
}
