/*
 * Uploads one file chosen in a popup window field to the onboarding service for the "SpainUpload"
 * event, first starting an onboarding process if the parameter has none, and forwards every other
 * event down the chain. The document type id is worked out from the field's interface settings.
 * The returned SpainReturn carries the process id so the caller can reuse it.
 */
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Exceptions;
using CalreTix.Core.Models.Parameters;
using Newtonsoft.Json.Linq;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler
{
    /// <summary>
    /// Represents the save handler for uploading files.
    /// </summary>
    public class UploadFileSaveHandler : SaveHandler
    {
        private readonly IOnboardingService _onboardingService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadFileSaveHandler"/> class.
        /// </summary>
        /// <param name="onboardingService">The Spanish onboarding service.</param>
        public UploadFileSaveHandler(IOnboardingService onboardingService)
        {
            _onboardingService = onboardingService;
        }

        /// <summary>
        /// Handles the request to save onboarding for Spanish countries.
        /// </summary>
        /// <param name="eventName">The name of the event.</param>
        /// <param name="onboardingSaveHandler">The onboarding save handel.</param>
        /// <returns>
        /// The generic return.
        /// </returns>
        public override async Task<GenericReturn?> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
        {
            if (eventName == "SpainUpload")
            {
                var spainReturn = new SpainReturn();
                try
                {
                    // The new process id is written back into the shared parameter and also
                    // returned in SpainReturn, so later uploads and saves use the same process.
                    if (onboardingSaveHandler.ProcessId <= 0)
                    {
                        var unBoardProcessRequest = await _onboardingService.StartOnboarding();
                        onboardingSaveHandler.ProcessId = unBoardProcessRequest.OnboardingProcessId;
                    }

                    spainReturn.ProcessId = onboardingSaveHandler.ProcessId;
                    // Stays -1 when the field has no interface entries or no "DocumentType" entry.
                    var typeDocId = -1;
                    // The field is picked from the popup window by FieldId; if none matches,
                    // selectedField is null and the next line throws, giving a failed result
                    // through the general catch.
                    var selectedField = onboardingSaveHandler.PopupWindowSteps.Fields.Find(a => a.No == onboardingSaveHandler.FieldId);
                    if (selectedField.ResInterfaceList.Count > 0)
                    {
                        if (selectedField.ResInterfaceList.Exists(a => a.Type == "DocumentHiddenArray"))
                        {
                            // The Action of a "DocumentHiddenArray" entry holds a field number in
                            // the base window, and that field's StaticData is copied onto the
                            // selected field's Item, so the options come from the base window.
                            var hiddeid = int.Parse(selectedField.ResInterfaceList.Find(a => a.Type == "DocumentHiddenArray").Action);
                            selectedField.Item.StaticData = onboardingSaveHandler.BaseWindowSteps.Fields.Find(b => b.No == hiddeid).StaticData;
                        }

                        if (selectedField.ResInterfaceList.Exists(a => a.Type == "DocumentType"))
                        {
                            // The Action of the "DocumentType" entry is matched against the
                            // StaticData descriptions, and the matching entry's Id is parsed as
                            // the type id; with no match, Find returns null and the Id access
                            // throws.
                            typeDocId = int.Parse(selectedField.StaticData.Find(a => a.Description == selectedField.ResInterfaceList.Find(b => b.Type == "DocumentType").Action).Id);
                        }
                    }

                    // FileSize is multiplied by 1024 and truncated toward zero, so a FileSize of
                    // 2.5 is sent as 2560; the raw file bytes are sent as a Base64 string.
                    var unBoardRequest = new UploadOnboardingRequest
                    {
                        OnboardingId = onboardingSaveHandler.OnboardingId,
                        OnboardingProcessId = onboardingSaveHandler.ProcessId,
                        TypeDocId = typeDocId,
                        FileExtension = selectedField.SelectedFileData.FileExtension,
                        FileSize = (int)(selectedField.SelectedFileData.FileSize * 1024),
                        Content = Convert.ToBase64String(selectedField.SelectedFileData.File),
                    };
                    await _onboardingService.UploadOnboardingData(unBoardRequest);

                    spainReturn.Success = true;
                }
                catch (CustomHttpRequestException httpEx)
                {
                    spainReturn.Success = false;
                    spainReturn.Error = new HandleException(eventName, httpEx);
                    // Only an internal server error has its error rebuilt, first as a plain
                    // exception with the raw message, then, for a field validation error, with
                    // just the "Message" property of the JSON in that message. Other HTTP codes
                    // keep the original exception.
                    if (httpEx.HttpCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        spainReturn.Error = new HandleException(eventName, new Exception(httpEx.Message));
                        if (httpEx.Message.Contains("FIELD_VALIDATION_ERROR"))
                        {
                            var completeError = JObject.Parse(httpEx.Message);
                            spainReturn.Error = new HandleException(eventName, new Exception(completeError["Message"].ToString()));
                        }
                    }
                }
                catch (Exception ex)
                {
                    spainReturn.Success = false;
                    spainReturn.Error = new HandleException(eventName, ex);
                }

                return spainReturn;
            }

            if (this.Successor != null)
            {
                return await this.Successor.HandleRequestAsync(eventName, onboardingSaveHandler);
            }

            // As in the end-onboarding handler, an unhandled event with no successor returns null.
            return null;
        }
    }
}
