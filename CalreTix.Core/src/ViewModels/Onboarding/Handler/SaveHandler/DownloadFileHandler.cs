/*
 * Fetches an onboarding file by its id for the "SpainDownload" event and hands it back both in the
 * result and on the bindable model's selected-file data. Any other event goes to the next handler
 * in the chain, or yields null if there is none.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;

using CalreTix.Core.Exceptions;
using System;
using System.Threading.Tasks;

public class DownloadFileHandler : SaveHandler
{
    private readonly IOnboardingService _onboardingService;

    public DownloadFileHandler(IOnboardingService onboardingService)
    {
        _onboardingService = onboardingService;
    }

    public override async Task<GenericReturn> HandleRequestAsync(string eventName, OnboardingHandelModelParameter onboardingSaveHandler)
    {
        // Only this event name is handled; others go to the successor.
        if (eventName == "SpainDownload")
        {
            DownloadReturn returnValue = new DownloadReturn();
            try
            {
                var result = await _onboardingService.DownloadOnboardingData(onboardingSaveHandler.FileId);

                // A null result from the service leaves Success unset and the bindable model
                // untouched.
                if (result != null)
                {
                    returnValue.Success = true;
                    // The result carries the extension exactly as the service returned it; only
                    // the copy on the bindable model is normalized below.
                    returnValue.Extension = result.FileExtension;
                    returnValue.Content = result.Content;
                    // The file id doubles as the file name on the bindable model.
                    onboardingSaveHandler.BindableModel.SelectedFileData.File = result.Content;
                    onboardingSaveHandler.BindableModel.SelectedFileData.FileName = onboardingSaveHandler.FileId;

                    // Ensures a leading dot: "pdf" becomes ".pdf", while ".pdf" is kept as is.
                    if (result.FileExtension.StartsWith("."))
                    {
                        onboardingSaveHandler.BindableModel.SelectedFileData.FileExtension = result.FileExtension;
                    }
                    else
                    {
                        onboardingSaveHandler.BindableModel.SelectedFileData.FileExtension = "." + result.FileExtension;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the service call, is wrapped with the event
                // name.
                returnValue.Success = false;
                returnValue.Error = new HandleException(eventName, ex);
            }
            return returnValue;
        }
        else
        {
            if (Successor != null)
            {
                return await Successor.HandleRequestAsync(eventName, onboardingSaveHandler);
            }
            // No handler in the chain took the event.
            return null;
        }
    }
}

/// <summary>
/// Download result holding the raw file bytes and the service's extension.
/// </summary>
public class DownloadReturn : GenericReturn
{
    public byte[] Content { get; set; }
    public string Extension { get; set; }
}
