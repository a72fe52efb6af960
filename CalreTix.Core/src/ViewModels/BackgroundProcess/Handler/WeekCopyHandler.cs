/*
 * Handles background-process responses for copying a timesheet week, as one link in a handler
 * chain. Responses with ProcessMethod "processcopyweektimesheet" are handled here, and all others
 * pass to Successor. The JSON is read into a CopyTimesheetResponse and matched to a stored
 * background record by AckID against TokenId. It acts only while that record is "Pending". The
 * record is marked "Completed" or "Failed", and saving, timesheet row updates, the dashboard
 * refresh and a toast are queued through IMainThreadInvoker without being awaited. Errors are
 * swallowed, and the handler returns null for every copy-week response it takes.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.BackgroundProcess;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Onboarding.Handler;
using CalreTix.Core.ViewModels.Timesheets;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace CalreTix.Core.ViewModels.BackgroundProcess.Handler
{
    public class WeekCopyHandler : BackgroundProcessHandler
    {
        private IMainThreadInvoker _mainThreadInvoker;
        private ISqLiteService _sqLiteService;
        private ILocalizationService _localizationService;
        private INavigationService _navigationService;

        public WeekCopyHandler(IMainThreadInvoker mainThreadInvoker, ISqLiteService sqLiteService,
            ILocalizationService localizationService,
            INavigationService navigationService)
        {
            _mainThreadInvoker = mainThreadInvoker;
            _sqLiteService = sqLiteService;
            _localizationService = localizationService;
            _navigationService = navigationService;
        }


        /// <summary>
        /// The outer catch also returns null when a successor throws.
        /// </summary>
        public override async Task<GenericReturn> HandleRequestAsync(BackgroundProcessResponse response, BaseViewModel viewModel)
        {
            try
            {

                if (response.ProcessMethod == "processcopyweektimesheet")
                {
                    try
                    {
                        // The raw Response object's string form is the JSON; the typed result is
                        // kept in CustomResponse for later readers.
                        response.CustomResponse = JsonConvert.DeserializeObject<CopyTimesheetResponse>(response.Response.ToString());
                        var timesheetResponse = (CopyTimesheetResponse)response.CustomResponse;
                        // At most one of these two is non-null, depending on which screen passed
                        // the view model. If both are null, only the save and the toast happen.
                        var timesheetsViewModel = viewModel is TimesheetsViewModel ? viewModel as TimesheetsViewModel : null;
                        var dashboardViewModel = viewModel is DashboardViewModel ? viewModel as DashboardViewModel : null;
                        await Task.Delay(500);
                        var list = await _sqLiteService.GetBackgroundProcessDetailsList();

                        // A response with no stored record is ignored. Because only "Pending"
                        // records go on, a repeated response for a record already Completed or
                        // Failed changes nothing.
                        if (list.Exists(x => x.TokenId == response.AckID))
                        {
                            var dbItem = list.Where(x => x.TokenId == response.AckID).FirstOrDefault();

                            if (dbItem.Status == "Pending")
                            {
                                // Success needs status 200 or 400 plus at least one copied day
                                // with "200". Status 400 with one day at "200" counts as completed
                                // and shows the day-failure message. Status 200 with a null list
                                // or no day at "200" falls through to Failed.
                                if ((timesheetResponse.StatusCode == "200") || (timesheetResponse.StatusCode == "400"))
                                {
                                    if (timesheetResponse.CopyTimesheets != null && timesheetResponse.CopyTimesheets.Exists(x => x.Status == "200"))
                                    {
                                        // The new status is only set in memory here; it is saved
                                        // inside the main-thread callback.
                                        dbItem.Status = "Completed";
                                        // Not awaited, so the handler reaches the return below
                                        // right after queuing this work.
                                        _mainThreadInvoker.InvokeOnMainThread(async () =>
                                        {
                                            if (timesheetsViewModel != null && timesheetsViewModel.BackgroundProcessingItems != null)
                                            {
                                                TimesheetItemBindableModel processingItem = timesheetsViewModel.BackgroundProcessingItems.Where(x => x.TokenId == response.AckID).FirstOrDefault();
                                                await timesheetsViewModel.DisableNavigationForPreviousWeek(true); // Copy week is completed so clear copy timesheet status
                                                await _sqLiteService.SaveBackgroundProcessDetailsAsync(dbItem);

                                                if (processingItem != null)
                                                {
                                                    // Updates the bindable row in place so it shows as
                                                    // submitted with the new id, without a progress bar
                                                    // and with its navigation icon shown.
                                                    processingItem.TimesheetItem.TimesheetId = timesheetResponse.TimesheetId;
                                                    processingItem.ShowProgressBar = false;
                                                    processingItem.TimesheetItem.Status = "submitted";
                                                    processingItem.ShowNavigationIcon = true;
                                                }
                                            }
                                            else
                                            {
                                                await _sqLiteService.SaveBackgroundProcessDetailsAsync(dbItem);
                                            }
                                            await Task.Delay(500);

                                            DialogViewParameterModel _dialogViewParameterModel;

                                            // Here 200 means a full success toast. The other case
                                            // is 400 with at least one day copied, which uses the
                                            // day-failure text; both are formatted with the
                                            // previous and current week periods.
                                            if (timesheetResponse.StatusCode == "200")
                                            {
                                                _dialogViewParameterModel = new DialogViewParameterModel(
                                                    null,
                                                    TypeButton.Primary,
                                                    null,
                                                    String.Format(_localizationService.GetLocalizedString("TimesheetCopySuccessMessage"), dbItem.PreviousWeekPeriod, dbItem.CurrentWeekPeriod),
                                                    string.Empty);
                                            }
                                            else
                                            {
                                                _dialogViewParameterModel = new DialogViewParameterModel(
                                                    null,
                                                    TypeButton.Error,
                                                    null,
                                                    String.Format(_localizationService.GetLocalizedString("TimesheetCopyDayFailureMessage"), dbItem.PreviousWeekPeriod, dbItem.CurrentWeekPeriod),
                                                    string.Empty);
                                            }

                                            // Runs after the record is saved, so the dashboard
                                            // reload sees the new status.
                                            if (dashboardViewModel != null)
                                            {
                                                await dashboardViewModel.LoadBackgroundDetails();
                                            }

                                            await _navigationService.ShowPopupAsync<ToastPopupViewModel>(
                                                viewModel => { viewModel.Prepare(_dialogViewParameterModel); }, new PopupClear { ReturnData = ReturnButton.Close }
                                                );
                                        });
                                        // Returning here skips the failure path below.
                                        return null;
                                    }
                                }

                                // Reached for any status code other than 200 or 400, or when no
                                // copied day reports "200".
                                dbItem.Status = "Failed";
                                _mainThreadInvoker.InvokeOnMainThread(async () =>
                                {
                                    // This try is needed because the callback runs outside the
                                    // handler's own try blocks; any error here ends the callback
                                    // silently, before the toast.
                                    try
                                    {
                                        if (timesheetsViewModel != null && timesheetsViewModel.YearsList != null)
                                        {
                                            TimesheetItemBindableModel processingItem = timesheetsViewModel.BackgroundProcessingItems.Where(x => x.TokenId == response.AckID).FirstOrDefault();
                                            await timesheetsViewModel.DisableNavigationForPreviousWeek(true); // Copy week is completed so clear copy timesheet status
                                            await _sqLiteService.SaveBackgroundProcessDetailsAsync(dbItem);

                                            // Removes the failed row from the year group whose
                                            // Year string equals the row's year, for example 2024
                                            // and "2024".
                                            for (int i = 0; i < timesheetsViewModel.YearsList.Count; i++)
                                            {
                                                if (timesheetsViewModel.YearsList[i].Year == processingItem.Year.ToString())
                                                {
                                                    var itemIndex = timesheetsViewModel.YearsList[i].Timesheets.IndexOf(processingItem);
                                                    timesheetsViewModel.YearsList[i].Timesheets.RemoveAt(itemIndex);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            await _sqLiteService.SaveBackgroundProcessDetailsAsync(dbItem);
                                        }
                                        await Task.Delay(500);

                                        // A generic failure message with no week periods, unlike
                                        // the success path.
                                        DialogViewParameterModel _dialogViewParameterModel = new DialogViewParameterModel(
                                                       null,
                                                       TypeButton.Error,
                                                       null,
                                                       _localizationService.GetLocalizedString("TimesheetCopyFailureMessage"),
                                                       string.Empty);


                                        if (dashboardViewModel != null)
                                        {
                                            await dashboardViewModel.LoadBackgroundDetails();
                                        }

                                        await _navigationService.ShowPopupAsync<ToastPopupViewModel>(
                                           viewModel => { viewModel.Prepare(_dialogViewParameterModel); }, new PopupClear { ReturnData = ReturnButton.Close }
                                           );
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

                    // Returned whether or not a stored record matched.
                    return null;
                }
                else
                {
                    // The last handler in the chain has no Successor and returns null for an
                    // unhandled method.
                    if (Successor != null)
                    {
                        return await Successor.HandleRequestAsync(response, viewModel);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch { return null; }
        }
    }
}
