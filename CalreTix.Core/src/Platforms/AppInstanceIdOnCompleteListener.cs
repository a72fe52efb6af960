/*
 * Settles the device id when a Google Play services task completes. A non-empty task result
 * becomes the id when it differs from the one in secure storage. A failed task or an empty result
 * falls back to the stored id, or to a new GUID when none is stored. The chosen id goes to secure
 * storage, to RestApiClient.DeviceId and to the New Relic user id.
 */
using System;
using Android.Gms.Tasks;
using CalreTix.BusinessLogic.Services;
using Microsoft.Maui.Storage;
using NewRelic.MAUI.Plugin;

namespace CalreTix.Core.Platforms
{
	public class AppInstanceIdOnCompleteListener : Java.Lang.Object, IOnCompleteListener
	{
		private const string DeviceIdKey = "device_id";
		private readonly ISecureStorage _secureStorageService;
		public AppInstanceIdOnCompleteListener(ISecureStorage secureStorageService)
		{
			_secureStorageService = secureStorageService;
		}

		public async void OnComplete(Android.Gms.Tasks.Task task)
		{
			if (task != null && task.IsSuccessful)
			{
                var appInstanceId = task.Result?.ToString();
                if (string.IsNullOrEmpty(appInstanceId))
				{
					GenerateGuid();
				}
				else
				{
					var deviceId = await _secureStorageService.GetAsync(key: DeviceIdKey);
                    // When the stored id already equals the task result, nothing is written, and
                    // this method sets neither RestApiClient.DeviceId nor the New Relic user id.
                    if (!string.Equals(appInstanceId, deviceId))
                    {
                        await _secureStorageService.SetAsync(DeviceIdKey, appInstanceId);
                        RestApiClient.DeviceId = appInstanceId;
                        CrossNewRelic.Current.SetUserId(appInstanceId);
                    }
                }
			}
			else
			{
				GenerateGuid();
			}
		}
		/// <summary>
		/// Being async void, it carries on by itself after its first await, so OnComplete returns
		/// before the id is set and the caller cannot await its errors.
		/// </summary>
		private async void GenerateGuid()
		{
			var deviceId = await _secureStorageService.GetAsync(key: DeviceIdKey);
			if (string.IsNullOrEmpty(deviceId))
			{
				deviceId = Guid.NewGuid().ToString();
				await _secureStorageService.SetAsync(DeviceIdKey, deviceId);
			}
            RestApiClient.DeviceId = deviceId;
            CrossNewRelic.Current.SetUserId(deviceId);
        }
	}
}
