/*
 * Stores the user's PIN in secure storage as a salted PBKDF2-SHA256 hash, checks entered PINs
 * against it, and keeps lockout state, a background/locked flag and file-upload flags under fixed
 * string keys. Hash writes a 16-byte salt followed by a 20-byte derived key, and VerifyAsync
 * splits the stored value the same way, so the two must agree on the sizes and the iteration
 * count. ShouldUserEnterPinAsync reads these keys to decide whether the PIN prompt is needed.
 * Storage read failures are replaced by a generic exception with the localized
 * SecureStorageUnavailable message. Biometric enablement is kept both in preferences and in the
 * SQLite user PIN record.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.Resources;
using System.Security.Cryptography;
using Microsoft.Maui.Storage;

namespace CalreTix.Core.Services
{
	/// <summary>
	/// Pincode service
	/// </summary>
	public class PinCodeService : IPinCodeService
	{
		/// <summary>
		/// Salt length in bytes; the salt fills bytes 0 to 15 of the stored blob.
		/// </summary>
		private const int SaltSize = 16;
		/// <summary>
		/// Derived key length; with the salt the blob is 16 + 20 = 36 bytes, which base64 encodes
		/// to 48 characters.
		/// </summary>
		private const int HashSize = 20;
		/// <summary>
		/// VerifyAsync re-derives with this same count, so changing it makes every PIN already
		/// saved fail verification.
		/// </summary>
		private const int Iterations = 10000;
		private readonly ISecureStorage _secureStorageService;
		private readonly IEssentialsService _essentialsService;
		private readonly ISqLiteService _sqLiteService;

		public PinCodeService(ISecureStorage secureStorageService, IEssentialsService essentialsService, ISqLiteService sqLiteService)
		{
			_secureStorageService = secureStorageService;
			_essentialsService = essentialsService;
			_sqLiteService = sqLiteService;
		}

		/*We are using the secureStorageService to save pincode bytes(SetAsync accept only string; GetAsync() retrieve the pincode as a base64 string, and convert this string to pincode bytes.*/
		private static string Hash(string pinCode)
		{
			byte[] salt;
			// A new random salt on every call means saving the same PIN twice gives two different
			// stored strings.
			using (var rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(salt = new byte[SaltSize]);
			}

			using var pbkdf2 = new Rfc2898DeriveBytes(pinCode, salt, Iterations, HashAlgorithmName.SHA256);
			var hash = pbkdf2.GetBytes(HashSize);
			// Blob layout: salt at offsets 0 to 15, derived key at offsets 16 to 35.
			var hashBytes = new byte[SaltSize + HashSize];
			Array.Copy(salt, 0, hashBytes, 0, SaltSize);
			Array.Copy(hash, 0, hashBytes, SaltSize, HashSize);

			return Convert.ToBase64String(hashBytes);
		}

		/// <summary>
		/// Returns false when no PIN is stored; otherwise takes the salt from the stored blob,
		/// re-derives the key from the entered PIN and compares it with the stored key.
		/// </summary>
		public async Task<bool> VerifyAsync(string pinCode)
		{
			string? savedpincode;
			try
			{
				savedpincode = await _secureStorageService.GetAsync("pincode");
			}
			catch (Exception)
			{
				// The original exception is discarded; callers only see the localized message.
				throw new Exception(AppResources.SecureStorageUnavailable);
			}

			if (string.IsNullOrEmpty(savedpincode))
			{
				return false;
			}
			var hashBytes = Convert.FromBase64String(savedpincode);
			var salt = new byte[SaltSize];
			// The first SaltSize bytes are the salt that Hash generated for this PIN.
			Array.Copy(hashBytes, 0, salt, 0, SaltSize);
			using var pbkdf2 = new Rfc2898DeriveBytes(pinCode, salt, Iterations, HashAlgorithmName.SHA256);
			var hash = pbkdf2.GetBytes(HashSize);
			// Compares the new key with stored bytes 16 to 35 and returns false at the first byte
			// that differs.
			for (int i = 0; i < HashSize; i++)
			{
				if (hashBytes[i + SaltSize] != hash[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// method to check entered pincode is numeric
		/// </summary>
		/// <param name="pinCode"></param>
		/// <returns></returns>
		public bool IsNumeric(string pinCode)
		{
			int pinCodeNum;
			// int.TryParse with default styles accepts a leading sign and surrounding whitespace,
			// so "-12" and " 42 " pass, while digit strings beyond the int range such as
			// "99999999999" fail.
			return int.TryParse(pinCode, out pinCodeNum);
		}

		/// <summary>
		/// Save pincode in hashed format
		/// </summary>
		/// <param name="pinCode"></param>
		public Task SaveHashedPinAsync(string pinCode)
		{			
			try
			{
				// Overwrites any earlier "pincode" value with a freshly salted hash.
				var hashedPin = Hash(pinCode);
				return _secureStorageService.SetAsync("pincode", hashedPin);
			}
			catch (Exception)
			{
				throw new Exception(AppResources.SecureStorageUnavailable);
			}
		}

		/// <summary>
		/// Check pincode is there in secure storage or not
		/// </summary>
		/// <returns></returns>
		public async Task<bool> IsPinSavedAsync()
		{
			string? pincode;
			try
			{
				pincode = await _secureStorageService.GetAsync("pincode");
			}
			catch (Exception)
			{
				throw new Exception(AppResources.SecureStorageUnavailable);
			}
			// True only for a non-empty stored value.
			return !string.IsNullOrEmpty(pincode);
		}

		/// <summary>
		/// Check if currently files are uploading in background process
		/// </summary>
		/// <returns></returns>
		private async Task<bool> IsFileUploadingProcessAsync()
		{
			string? isFileUploaded;
			string? filesAdded;
			try
			{
				isFileUploaded = await _secureStorageService.GetAsync("file_uploaded");
				filesAdded = await _secureStorageService.GetAsync("file_picker");
			}
			catch (Exception)
			{
				throw new Exception(AppResources.SecureStorageUnavailable);
			}

			// Both flags are stored as bool text; a missing flag counts as false, and text other
			// than "True" or "False" makes bool.Parse throw.
			var isFileUploadProcess = false;
			if (!string.IsNullOrEmpty(isFileUploaded))
			{
				isFileUploadProcess = bool.Parse(isFileUploaded);
			}
			var isFilesAdded = false;
			if (!string.IsNullOrEmpty(filesAdded))
			{
				isFilesAdded = bool.Parse(filesAdded);
			}
			// True when either the upload flag or the file-picker flag is set.
			return isFileUploadProcess || isFilesAdded;
		}

		public Task SavePinLockCounterAsync(int pinLockCounter)
		{
			try
			{
				// Stored as decimal text and parsed back by GetPinLockCounterAsync; a missing key
				// reads as 0.
				return _secureStorageService.SetAsync("pincode_lock_counter", pinLockCounter.ToString());
			}
			catch (Exception)
			{
				throw new Exception(AppResources.SecureStorageUnavailable);
			}
		}

		public async Task<int> GetPinLockCounterAsync()
		{
			int pinLockCounter = 0;
			string? pinCodeCount;
			try
			{
				pinCodeCount = await _secureStorageService.GetAsync("pincode_lock_counter");
			}
			catch (Exception)
			{
				throw new Exception(AppResources.SecureStorageUnavailable);
			}

			if (!string.IsNullOrEmpty(pinCodeCount))
			{
				pinLockCounter = int.Parse(pinCodeCount);
			}
			return pinLockCounter;
		}

		public Task SavePinLockTimestampAsync()
		{
			try
			{
				// Local time converted to Unix milliseconds, the unit IsPinLockedAsync compares
				// against.
				var pinLockTimestamp = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();
				return _secureStorageService.SetAsync("pincode_lock_timestamp", pinLockTimestamp.ToString());
			}
			catch (Exception)
			{
				throw new Exception(AppResources.SecureStorageUnavailable);
			}
		}

		public async Task<long> GetPinLockTimestampAsync()
		{
			long pinLockTimestamp = 0;
			string? pinTimeStamp;
			try
			{
				pinTimeStamp = await _secureStorageService.GetAsync("pincode_lock_timestamp");
			}
			catch (Exception)
			{
				throw new Exception(AppResources.SecureStorageUnavailable);
			}

			// A missing key yields 0, which IsPinLockedAsync treats as not locked.
			if (!string.IsNullOrEmpty(pinTimeStamp))
			{
				pinLockTimestamp = long.Parse(pinTimeStamp);
			}
			return pinLockTimestamp;
		}

		public async Task<bool> IsPinLockedAsync()
		{
			var pinLockTimestamp = await GetPinLockTimestampAsync();
			var curretTimestamp = new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds() - pinLockTimestamp;
			// Locked while the elapsed time is under PinLockDurationMilliseconds; for example with
			// a duration of 60000, a lock saved 30000 ms ago is active and one saved 90000 ms ago
			// is not.
			return pinLockTimestamp > 0 && curretTimestamp < PinCode.PinLockDurationMilliseconds;
		}

		/// <summary>
		/// Removes the PIN, lockout, background/locked and upload keys; the biometric preference
		/// and the SQLite record are left alone.
		/// </summary>
		public void ClearAllPinData()
		{
			ClearPin();
			ClearPinLockCounter();
			ClearPinLockTimestamp();
			ClearSentToBackgroundOrLockedFlag();
			ClearFileUploadProcessFlags();
		}

		public void ClearPinLockCounter()
		{
			_secureStorageService.Remove("pincode_lock_counter");
		}

		public void ClearPinLockTimestamp()
		{
			_secureStorageService.Remove("pincode_lock_timestamp");
		}

		public void ClearPin()
		{
			_secureStorageService.Remove("pincode");
		}

		/// <summary>
		/// A stored biometric-reset confirmation of "True" forces the prompt; otherwise the prompt
		/// is needed only when the background/locked key exists, a PIN is saved, no upload is in
		/// progress and no password update is recorded.
		/// </summary>
		public async Task<bool> ShouldUserEnterPinAsync()
		{			
			string? requestFormbiometricReset;
			bool isFileUploaded;
			bool isPasswordUpdated;
			string? sentToBackgroundOrLockedKey;
			try
			{
				isFileUploaded = await IsFileUploadingProcessAsync();
				requestFormbiometricReset = await _secureStorageService.GetAsync("BiometricResetRequestConfirmation");
				sentToBackgroundOrLockedKey = await _secureStorageService.GetAsync("SentToBackgroundOrLockedKey");
				isPasswordUpdated = _essentialsService.GetPreferences("NewPasswordUpdated", false);
			}
			catch (Exception)
			{
				throw new Exception(AppResources.SecureStorageUnavailable);
			}

			// Any non-empty value sets the flag, including "False" written by
			// SaveSentToBackgroundOrLockedFlagAsync(false); only ClearSentToBackgroundOrLockedFlag
			// removes it.
			var sentToBackgroundOrLockedFlag = false;
			if (!string.IsNullOrEmpty(sentToBackgroundOrLockedKey))
			{
				sentToBackgroundOrLockedFlag = true;
			}
			var isPinSaved = await IsPinSavedAsync();

			// Exact match with "True", so other casings do not force the prompt.
			if (!string.IsNullOrEmpty(requestFormbiometricReset) && requestFormbiometricReset == bool.TrueString)
			{
				return true;
			}

			var shouldEnterPinFlag = false;
			if (sentToBackgroundOrLockedFlag && isPinSaved && !isFileUploaded && !isPasswordUpdated)
			{
				shouldEnterPinFlag = true;
			}
			return shouldEnterPinFlag;
		}

		public Task SaveSentToBackgroundOrLockedFlagAsync(bool sentToBackgroundOrLockedFlag)
		{
			try
			{
				return _secureStorageService.SetAsync("SentToBackgroundOrLockedKey", sentToBackgroundOrLockedFlag.ToString());
			}
			catch (Exception)
			{
				throw new Exception(AppResources.SecureStorageUnavailable);
			}
		}

		public void ClearSentToBackgroundOrLockedFlag()
		{
			_secureStorageService.Remove("SentToBackgroundOrLockedKey");
		}

		public void ClearFileUploadProcessFlags()
		{
			_secureStorageService.Remove("file_uploaded");
			_secureStorageService.Remove("file_picker");
		}

		/// <summary>
		/// Set User Biometric Status
		/// </summary>
		/// <param name="isEnabled"></param>
		public async Task SetBiometricEnabled(bool isEnabled, string azureB2CObjectId)
		{
			// The preference is set first, whether or not a SQLite record exists for this object
			// id.
			_essentialsService.SetPreferences("BiometricAuthentication", isEnabled);
			var userpinDetails = await _sqLiteService.GetUserPinDetails(azureB2CObjectId);			
			// With no record for the id, only the preference changes.
			if (userpinDetails != null)
			{
				userpinDetails.IsBiometricEnabled = isEnabled;
				await _sqLiteService.SaveUserPinDetailsAsync(userpinDetails);
			}
		}

		/// <summary>
		/// method to check biometric is enabled or not
		/// </summary>
		/// <returns></returns>
		public bool IsBiometricEnabled()
		{
			// Reads false when the preference was never set.
			return _essentialsService.GetPreferences("BiometricAuthentication", false);
		}
	}
}
