using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Services.Interfaces;
using System;

namespace CalreTix.BusinessLogic
{
    /// <summary>
    /// Starts a profile reload on its own thread so the caller is not held up.
    /// </summary>
    public class BackgroundThreadService : IBackgroundThreadService
    {
        private readonly IUserProfileService _profileService;
        private readonly ILogger _logger;

        public BackgroundThreadService(IUserProfileService profileService, ILogger logger)
        {
            _profileService = profileService;
            _logger = logger;
        }

        public void GetProfileThreadStart()
        {
            try
            {
                // The async lambda becomes a void delegate: the thread ends at the first await,
                // so exceptions from GetUserProfileAsync are handled inside the lambda; the outer catch
                // blocks only cover creating and starting the thread.
                new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
                {
                    //Set the background to be the thread
                    System.Threading.Thread.CurrentThread.IsBackground = true;

                    try
                    {
                        // Obtain user profile for the session
                        await _profileService.GetUserProfileAsync("Reload", false);
                    }
                    catch (CustomHttpRequestException customException)
                    {
                        _logger.Log(customException);
                    }
                    catch (Exception ex)
                    {
                        _logger.Log(ex);
                    }
                })).Start();
            }
            catch (CustomHttpRequestException customException)
            {
                // CustomHttpRequestException is caught before Exception so it reaches the logger
                // through its own overload.
                _logger.Log(customException);
            }
            catch (Exception ex)
            {
                _logger.Log(ex);
            }
        }
    }
}
