/*
 * Decides whether the language resources stored in SQLite need refreshing, and if so fetches them
 * through the SQLite service. The last refresh time and the last language live in secure storage.
 * A refresh happens when more days than the configured interval have passed or when the device
 * language has changed. Any exception is logged and ends the method, which then returns the count
 * reached so far.
 */
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Storage;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace CalreTix.Core.Helpers
{
    public class ResourceHelper
    {
        public async Task<int> ResxFileDetails(ISecureStorage secureStorageService, ILogger logger, IConfigurationService configurationService, IEssentialsService essentialsService, ISqLiteService sqLiteService, IDataBaseService dataBaseService, string countryCode)
        {
            int resCount = 0;
            try
            {

                string deviceLanguage = await essentialsService.GetDeviceLanguage();
                string lastRefreshDate = await secureStorageService.GetAsync(Constants.RexRefresheLastDate);
                if (string.IsNullOrEmpty(lastRefreshDate))
                {
                    lastRefreshDate = DateTime.Now.AddDays(-10) //we go back 10 days here so the refresh check is passed
                        .ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                }

                string lastEn = await secureStorageService.GetAsync(Constants.RexLangLastCode);
                if (string.IsNullOrEmpty(lastEn))
                {
                    lastEn = deviceLanguage.ToLower();
                }

                DateTime last;
                // Writing and parsing must use the same invariant format. An unreadable stored
                // value becomes DateTime.MinValue, which forces a refresh.
                if (!DateTime.TryParseExact(lastRefreshDate, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out last))
                {
                    last = DateTime.MinValue;
                }
                logger.Log((DateTime.Now - last).TotalDays.ToString(CultureInfo.InvariantCulture), "ResxFileDetails");
                logger.Log(lastEn, "ResxFileDetails");

                // DynLngFetchInDays must parse as an integer, otherwise the FormatException goes
                // to the catch and no refresh runs. With "7", a refresh 8.2 days ago passes
                // because 8.2 > 7, while exactly 7 days does not.
                if ((DateTime.Now - last).TotalDays > Int32.Parse(configurationService.Configuration.DynLngFetchInDays) || lastEn != deviceLanguage.ToLower())
                {
                    lastRefreshDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                    lastEn = deviceLanguage.ToLower();

                    string appVersion = essentialsService.GetAppVersion();

                    resCount = await sqLiteService.SaveLanguageResourceDataToSqlLiteDb(appVersion, countryCode, deviceLanguage);
                    logger.Log("Saved language resource count :" + resCount.ToString(), "ResxFileDetails");

                    // The date and language are stored only after the save returns, so a failed
                    // save keeps the old values and the next call tries again.
                    await secureStorageService.SetAsync(Constants.RexRefresheLastDate, lastRefreshDate);
                    await secureStorageService.SetAsync(Constants.RexLangLastCode, lastEn);
                }
            }
            catch (Exception ex)
            {
                logger.LogException(ex, "Existing Resx file path");
            }
            // Zero when no refresh was needed or the save did not finish.
            return resCount;
        }
    }
}
