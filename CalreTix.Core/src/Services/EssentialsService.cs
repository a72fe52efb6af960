/*
 * Wraps MAUI device info, preferences, file and photo pickers, camera, contacts and geocoding
 * behind one service. The file and photo methods share one path. StreamToByte reads the chosen
 * file and sets the static ContentType, then the extension is taken, the optional size and type
 * checks run, and the results go into an AttachmentModel. Picking files and contacts sets a
 * "file_picker" secure-storage value to "true" before the system UI opens and back to "false"
 * after it returns. Language lookup prefers a stored language, then matches the device language
 * against a stored country's supported languages.
 */
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.Core.Helpers;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using ContactEmail = Microsoft.Maui.ApplicationModel.Communication.ContactEmail;
using Contact = Microsoft.Maui.ApplicationModel.Communication.Contact;
using ContactPhone = Microsoft.Maui.ApplicationModel.Communication.ContactPhone;

namespace CalreTix.Core.Services
{
    public class EssentialsService : IEssentialsService
    {
        /// <summary>
        /// Android major version from which IsPermissionPopupAllowed stops returning true; version
        /// 12 and below still get the popup.
        /// </summary>
        private const int AndroidVersionForStoragePopup = 13;
        private readonly ISecureStorage _secureStorageService;
        private readonly ISqLiteService _sqLiteService;

        /// <summary>
        /// Byte limit that StreamToByte compares with stream.Length for PDF content on the
        /// timesheet path; a larger PDF comes back as an empty array.
        /// </summary>
        private const int MaxUploadFileSizeMegabyte = 2000000;

        // Image Size
        private const int MaxUploadImageFileSizeMegabyte = 4000000;

        /// <summary>
        /// StreamToByte writes this and the caller reads it straight after to fill
        /// AttachmentModel.ContentType, so StreamToByte must run first. Being static, it is one
        /// value shared by every instance, and each later read overwrites it.
        /// </summary>
        private static string ContentType { get; set; }

        public EssentialsService(ISecureStorage secureStorageService)
        {
            _secureStorageService = secureStorageService;
        }

        public string GetDevicePlatform()
        {
            return DeviceInfo.Platform.ToString();
           
        }

        public string GetDeviceOsVersion()
        {
            return DeviceInfo.VersionString;

        }

        /// <summary>
        /// Reads a bool stored under key in MAUI Preferences, or defaultValue when nothing is
        /// stored there.
        /// </summary>
        public bool GetPreferences(string key, bool defaultValue = false)
        {
            return Preferences.Get(key, defaultValue);
        }

        /// <summary>
        /// Stores the bool passed as defaultValue under key; GetPreferences reads it back.
        /// </summary>
        public void SetPreferences(string key, bool defaultValue = false)
        {
            Preferences.Set(key, defaultValue);
        }

        public string GetAppVersion()
        {
            return VersionTracking.CurrentVersion;
        }

        /// <summary>
        /// Lets the user pick a library photo or a document, and returns null if the picker is
        /// cancelled. With onlyPdfDoc the document picker offers only PDF, DOC and DOCX; otherwise
        /// it also offers JPG, PNG, TIFF, BMP and text. FileSize is the byte count divided by
        /// Constants.FileLengthInBytes, not rounded.
        /// </summary>
        public async Task<AttachmentModel> PickFileResultAsync(string pickerSource, bool onlyPdfDoc = false, bool isFromTimesheet = true, int? maxFileSize = null, string uploadFileType = null)
        {
            // to prevent biometric authentication to prompt when app send back to the background whilst selecting a file
            await _secureStorageService.SetAsync("file_picker", "true");
            bool isFileSizeExceed = false;
            bool isValidFileType = true;
            FileResult result;
            // The photo library opens only when pickerSource equals the localized
            // AppResources.PhotoLibrary text; null, empty or any other value opens the document
            // picker.
            if (!string.IsNullOrEmpty(pickerSource) && pickerSource.Equals(AppResources.PhotoLibrary))
            {
                result = await MediaPicker.PickPhotoAsync();
            }
            else
            {
                // Keyed by platform, because each platform's picker expects its own type
                // identifiers; the iOS and Android entries come from separate FileFormats members.
                IDictionary<DevicePlatform, IEnumerable<string>> types;
                if (onlyPdfDoc)
                {
                    types = new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                        { DevicePlatform.iOS, new[] { FileFormats.Instance.PdfIos, FileFormats.Instance.DocIos, FileFormats.Instance.DocxIos } },
                        { DevicePlatform.Android, new[] { FileFormats.Instance.Pdf, FileFormats.Instance.DocAndroid, FileFormats.Instance.DocxAndroid }}
                    };
                }
                else
                {
                    types = new Dictionary<DevicePlatform, IEnumerable<string>>
                    {
                        { DevicePlatform.iOS, new[] { FileFormats.Instance.PdfIos, FileFormats.Instance.JpgIos, FileFormats.Instance.PngIos , FileFormats.Instance.TiffIos, FileFormats.Instance.BmpIos, FileFormats.Instance.DocIos, FileFormats.Instance.DocxIos, FileFormats.Instance.TextIos } },
                        { DevicePlatform.Android, new[] { FileFormats.Instance.Pdf, FileFormats.Instance.JpgAndroid, FileFormats.Instance.PngAndroid , FileFormats.Instance.TiffAndroid, FileFormats.Instance.BmpAndroid, FileFormats.Instance.DocAndroid, FileFormats.Instance.DocxAndroid, FileFormats.Instance.TextAndroid } }
                    };
                }

                var customFileType = new FilePickerFileType(types);
                result = await FilePicker.PickAsync(new PickOptions { FileTypes = customFileType });
            }

            // to prevent biometric authentication to prompt when app send back to the background whilst selecting a file
            await _secureStorageService.SetAsync("file_picker", "false");
            if (result == null)
            {
                return null;
            }

            // Must run before ContentType is read below, since it sets that static property.
            var fileData = await StreamToByte(result, isFromTimesheet);
            var fileType = GetFileExtension(result.FileName);
            var fileName = Path.GetFileNameWithoutExtension(result.FileName);
            var originalFileName = result.FileName;

            // An empty array means an empty file or a file over the timesheet limit in
            // StreamToByte; the model then holds only the empty File, with no name, type or flags.
            if (fileData.Length == 0)
            {
                return new AttachmentModel { File = fileData };
            }

            // Only non-timesheet uploads use maxFileSize; timesheet files were already limited in
            // StreamToByte.
            if (!isFromTimesheet)
            {
                isFileSizeExceed = IsFileSizeExceed(fileData, maxFileSize);
            }

            // With no uploadFileType, any picked type counts as valid.
            if (!string.IsNullOrEmpty(uploadFileType))
            {
                isValidFileType = ValidateDocTypes(uploadFileType, fileType);
            }

            return new AttachmentModel
            {
                FileName = originalFileName,
                File = fileData,
                ContentType = ContentType,
                FileExtension = fileType.ToLower(),
                FileNameWithoutExtension = fileName,
                IsFileSizeExceed = isFileSizeExceed,
                IsValidFileType = isValidFileType,
                FileSize = (double)fileData.Length / Constants.FileLengthInBytes
            };
        }

        /// <summary>
        /// Same flow as PickFileResultAsync, with one fixed type set that adds XLS and XLSX and
        /// leaves out TIFF and BMP. FileSize is rounded to two decimals.
        /// </summary>
        public async Task<AttachmentModel> PickFileAsync(string pickerSource, bool isFromTimesheet = true, int? maxFileSize = null, string uploadFileType = null)
        {
            // to prevent biometric authentication to prompt when app send back to the background whilst selecting a file
            await _secureStorageService.SetAsync("file_picker", "true");
            bool isFileSizeExceed = false;
            bool isValidFileType = true;
            FileResult result;
            if (!string.IsNullOrEmpty(pickerSource) && pickerSource.Equals(AppResources.PhotoLibrary))
            {
                result = await MediaPicker.PickPhotoAsync();
            }
            else
            {
                var types = new Dictionary<DevicePlatform, IEnumerable<string>>
                {
                    { DevicePlatform.iOS, new[] { FileFormats.Instance.PdfIos, FileFormats.Instance.JpgIos, FileFormats.Instance.PngIos , FileFormats.Instance.DocIos, FileFormats.Instance.DocxIos, FileFormats.Instance.TextIos, FileFormats.Instance.XlsIos, FileFormats.Instance.XlsxIos } },
                    { DevicePlatform.Android, new[] { FileFormats.Instance.Pdf, FileFormats.Instance.JpgAndroid, FileFormats.Instance.PngAndroid , FileFormats.Instance.DocAndroid, FileFormats.Instance.DocxAndroid, FileFormats.Instance.TextAndroid,FileFormats.Instance.XlsAndroid,FileFormats.Instance.XlsxAndroid } }
                };


                var customFileType = new FilePickerFileType(types);
                result = await FilePicker.PickAsync(new PickOptions { FileTypes = customFileType });
            }

            // to prevent biometric authentication to prompt when app send back to the background whilst selecting a file
            await _secureStorageService.SetAsync("file_picker", "false");
            if (result == null)
            {
                return null;
            }

            var fileData = await StreamToByte(result, isFromTimesheet);
            var fileType = GetFileExtension(result.FileName);
            var fileName = Path.GetFileNameWithoutExtension(result.FileName);
            var originalFileName = result.FileName;

            if (fileData.Length == 0)
            {
                return new AttachmentModel { File = fileData };
            }

            if (!isFromTimesheet)
            {
                isFileSizeExceed = IsFileSizeExceed(fileData, maxFileSize);
            }

            if (!string.IsNullOrEmpty(uploadFileType))
            {
                isValidFileType = ValidateDocTypes(uploadFileType, fileType);
            }
            return new AttachmentModel
            {
                FileName = originalFileName,
                File = fileData,
                ContentType = ContentType,
                FileExtension = fileType.ToLower(),
                FileNameWithoutExtension = fileName,
                IsFileSizeExceed = isFileSizeExceed,
                IsValidFileType = isValidFileType,
                FileSize = Math.Round((double)fileData.Length / Constants.FileLengthInBytes,2)
            };
        }

        /// <summary>
        /// Opens the camera with default capture options.
        /// </summary>
        public async Task<AttachmentModel> TakePhotoAsync(bool isFromTimesheet = true, int? maxFileSize = null, string uploadFileType = null)
            => await TakePhotoAsync(isFromTimesheet, maxFileSize, uploadFileType, null);

        /// <summary>
        /// The camera compresses the photo to compressionRatio (0-100); customPhotoSize, a share of
        /// the camera's size, has no counterpart in the picker's options and is not applied.
        /// </summary>
        public Task<AttachmentModel> TakePhotoMediaPlugin(bool isFromTimesheet = true, int? maxFileSize = null, string? uploadFileType = null, int compressionRatio = 90, int customPhotoSize = 90)
            => TakePhotoAsync(isFromTimesheet, maxFileSize, uploadFileType, new MediaPickerOptions { CompressionQuality = compressionRatio });

        /// <summary>
        /// Captures a photo and sends it through the same read, size and type checks as the
        /// pickers, returning null if capture is cancelled. Unlike the pickers, the empty-data
        /// model keeps the extension and file name, and FileNameWithoutExtension is never set.
        /// </summary>
        private async Task<AttachmentModel> TakePhotoAsync(bool isFromTimesheet, int? maxFileSize, string uploadFileType, MediaPickerOptions options)
        {
            bool isFileSizeExceed = false;
            bool isValidFileType = true;
            var photo = await MediaPicker.CapturePhotoAsync(options);
            if (photo == null)
            {
                return null;
            }

            var fileData = await StreamToByte(photo, isFromTimesheet);
            string fileType = GetFileExtension(photo.FileName);
            string originalFileName = photo.FileName;

            if (fileData.Length == 0)
            {
                return new AttachmentModel { File = fileData, FileExtension = fileType, FileName = originalFileName };
            }

            if (!isFromTimesheet)
            {
                isFileSizeExceed = IsFileSizeExceed(fileData, maxFileSize);
            }

            if (!string.IsNullOrEmpty(uploadFileType))
            {
                isValidFileType = ValidateDocTypes(uploadFileType, fileType);
            }

            return new AttachmentModel
            {
                FileName = originalFileName,
                File = fileData,
                ContentType = ContentType,
                FileExtension = fileType.ToLower(),
                IsFileSizeExceed = isFileSizeExceed,
                IsValidFileType = isValidFileType,
                FileSize = (double)fileData.Length / Constants.FileLengthInBytes
            };
        }


        /// <summary>
        /// Reads the whole file into memory and sets ContentType as a side effect. On iOS the type
        /// comes from the extension through GetMimeType; elsewhere the picker's reported type is
        /// used. With isFromTimesheet, a PDF over MaxUploadFileSizeMegabyte bytes or any other type
        /// over MaxUploadImageFileSizeMegabyte bytes returns an empty array without copying. For
        /// example, a 3,000,000-byte PDF is rejected while a 3,000,000-byte JPEG is read.
        /// </summary>
        private static async Task<byte[]> StreamToByte(FileBase result, bool isFromTimesheet)
        {
            // Cleared first so the previous file's type is not carried over if opening the stream
            // throws.
            ContentType = string.Empty;
            using var stream = await result.OpenReadAsync();

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                var fileExtension = GetFileExtension(result.FileName);
                ContentType = GetMimeType(fileExtension);
            }
            else
            {
                ContentType = result.ContentType;
            }

            // To Check File limit exceeded
            // Case 1: In case of Document refferance
            if (isFromTimesheet)
            {
                // The PDF branch depends on ContentType matching FileFormats.Instance.Pdf exactly;
                // any other value, even another form of the PDF type, gets the larger image limit.
                if ((ContentType == FileFormats.Instance.Pdf && stream.Length > MaxUploadFileSizeMegabyte) || (ContentType != FileFormats.Instance.Pdf && stream.Length > MaxUploadImageFileSizeMegabyte))
                {
                    return new byte[0];
                }
            }

            // The stream is copied whole, so memory use grows with the file size.
            await using var memoryStream = new MemoryStream();
            {
                await stream.CopyToAsync(memoryStream);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Returns the extension with its dot and original case, e.g. "Scan.PNG" gives ".PNG". A
        /// null or empty path, or a name without an extension, gives an empty string. Callers
        /// lower-case the result where needed.
        /// </summary>
        public static string GetFileExtension(string filePath)
        {
            var extension = string.Empty;
            if (!string.IsNullOrEmpty(filePath))
            {
                extension = Path.GetExtension(filePath);
            }
            return extension;
        }

        /// <summary>
        /// Adds a leading dot if missing, then looks the extension up in _mappings
        /// case-insensitively, so "PNG" and ".png" both give "image/png". Unknown extensions give
        /// "application/octet-stream"; null throws.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException("extension");
            }

            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }

            string mime;
            return _mappings.TryGetValue(extension, out mime) ? mime : "application/octet-stream";
        }

        public DevicePlatform GetPlatform()
        {
            return DeviceInfo.Platform;
        }

        /// <summary>
        /// A positive maxFileSize is read in units of Constants.FileLengthInBytes. For example, 5
        /// means 5 times that many bytes. Null, zero or negative falls back to
        /// Constants.MaxUploadFileSizeSevenMegabytes.
        /// </summary>
        public bool IsFileSizeExceed(byte[] fileSizeInByte, int? maxFileSize)
        {
            bool isFileSizeExceed = false;

            if (maxFileSize != null && maxFileSize > 0)
            {
                // Strictly greater, so a file exactly at the limit passes.
                if (fileSizeInByte.Length > maxFileSize * Constants.FileLengthInBytes)
                {
                    isFileSizeExceed = true;
                }
            }
            else if (fileSizeInByte.Length > Constants.MaxUploadFileSizeSevenMegabytes)
            {
                isFileSizeExceed = true;
            }

            return isFileSizeExceed;
        }

        /// <summary>
        /// True when the file's extension, lower-cased and without its dot, is a substring of any
        /// trimmed comma-separated entry. For example, "pdf, jpg" with ".PDF" gives "pdf", which
        /// matches. Entries are not lower-cased, so an entry "PDF" matches nothing. Because the
        /// test is a substring test, ".doc" also matches an entry "docx".
        /// </summary>
        public bool ValidateDocTypes(string uploadFileType, string fileExtension)
        {
            bool result = true;
            List<string> acceptableFileType = uploadFileType.Split(',').ToList();
            // An entry containing "doc(x)" adds the Doc and Docx extensions with their dots turned
            // into spaces; the Trim in the check below removes those spaces.
            if (acceptableFileType.Exists(x => x.Contains("doc(x)")))
            {
                acceptableFileType.Add(FileFormats.Instance.DocExtension.Replace('.', ' '));
                acceptableFileType.Add(FileFormats.Instance.DocxExtension.Replace('.', ' '));
            }

            // An empty extension, for example a file name with no dot, is not an acceptable type.
            if (string.IsNullOrEmpty(fileExtension) || !acceptableFileType.Exists(x => x.Trim().Contains(fileExtension.ToLower().Substring(1))))
            {
                result = false;
            }

            return result;
        }

        #region Country Logic/ Device Language

        /// <summary>
        /// A language stored under "SelectedLanguage" wins; otherwise GetLanguageSupported derives
        /// one from the device culture and the stored country.
        /// </summary>
        public async Task<string> GetDeviceLanguage()
        {
            string deviceLanguage = string.Empty;
            string selectedLanguage = await _secureStorageService.GetAsync("SelectedLanguage");

            if (!string.IsNullOrEmpty(selectedLanguage))
            {
                deviceLanguage = selectedLanguage;
            }
            else
            {
                deviceLanguage = await GetLanguageSupported();
            }

            return deviceLanguage;
        }

        public string GetDeviceName()
        {
            return DeviceInfo.Name;
        }

        public String GetDeviceManufacturer()
        {
            return DeviceInfo.Manufacturer;
        }

        /// <summary>
        /// Case-insensitive table from extension to MIME type used by GetMimeType, which is the
        /// only source of ContentType on iOS. Extensions missing here, such as .tiff or .bmp, fall
        /// back to application/octet-stream.
        /// </summary>
        private static IDictionary<string, string> _mappings = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase)
        {
            {".doc", "application/msword"},
            {".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document"},
            {".htm", "text/html"},
            {".html", "text/html"},
            {".hxt", "text/html"},
            {".jpe", "image/jpeg"},
            {".jpeg", "image/jpeg"},
            {".jpg", "image/jpeg"},
            {".png", "image/png"},
            {".pnz", "image/png"},
            {".pdf", "application/pdf"},
            {".txt", "text/plain"},
            {".vml", "text/xml"},
            {".vscontent", "application/xml"},
            {".vsct", "text/xml"},
            {".xls", "application/vnd.ms-excel"},
            {".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"},
        };


        /// <summary>
        /// True on iOS and on Android below major version 13; false on Android 13 and later and on
        /// every other platform.
        /// </summary>
        public bool IsPermissionPopupAllowed()
        {
            bool result = false;
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                result = true;
            }

            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                if (DeviceInfo.Version.Major < AndroidVersionForStoragePopup)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse-geocodes the coordinates through the platform geocoder.
        /// </summary>
        public async Task<IEnumerable<Placemark>> GetPlaceMarkDetail(double lat, double longt)
        {
            return await Geocoding.Default.GetPlacemarksAsync(lat, Convert.ToDouble(longt));
        }

        #endregion

        #region Private methdods

        /// <summary>
        /// Get language supported
        /// </summary>
        /// <returns></returns>
        private async Task<string> GetLanguageSupported()
        {
            // Returns the device's two-letter language in its original case when the stored
            // country lists it, compared case-insensitively. Otherwise it returns the country's
            // default language lower-cased, or the device language lower-cased when there is no
            // default or no stored country. For example, device "fr" with supported ["EN","FR"]
            // gives "fr", and device "de" with default "EN" gives "en".
            string currentDevicelanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            string selectedCountry = await _secureStorageService.GetAsync("SelectedCountry");
            AppCountries? appCountry = null;
            if (!string.IsNullOrEmpty(selectedCountry))
            {
                // The country is stored as JSON under "SelectedCountry".
                appCountry = JsonConvert.DeserializeObject<AppCountries>(selectedCountry);
            }

            string languageSupport = null;
            if (appCountry != null)
            {
                foreach (var language in appCountry?.SupportedLanguages)
                {
                    if (currentDevicelanguage?.ToLower() == language?.ToLower())
                    {
                        languageSupport = currentDevicelanguage;
                        return languageSupport;
                    }
                }
                languageSupport = !string.IsNullOrEmpty(appCountry?.DefaultLanguage) ? appCountry?.DefaultLanguage?.ToLower() : currentDevicelanguage.ToLower();
            }

            // Covers the case with no stored country; the country branch above has already set a
            // value.
            if (string.IsNullOrEmpty(languageSupport))
            {
                languageSupport = currentDevicelanguage.ToLower();
            }

            return languageSupport;
        }

        /// <summary>
        /// Get device contact
        /// </summary>
        /// <returns></returns>
        public async Task<MobilePhoneContactModel> GetSelectedMobileContact()
        {
            // Sets the same "file_picker" value as the file pickers while the contact picker is
            // open. Returns null when no contact is chosen, and any exception is swallowed after
            // resetting the value. The result copies the name parts and lists every phone number
            // and email address as plain strings.
            await _secureStorageService.SetAsync("file_picker", "true");
            try
            {
                var contact = await Contacts.Default.PickContactAsync();

                // to prevent biometric authentication to prompt when app send back to the background whilst selecting a file
                await _secureStorageService.SetAsync("file_picker", "false");
                if (contact == null)
                {
                    return null;
                }

                var contactsModel = new MobilePhoneContactModel();
                contactsModel.Id = contact.Id;
                contactsModel.NamePrefix = contact.NamePrefix;
                contactsModel.GivenName = contact.GivenName;
                contactsModel.MiddleName = contact.MiddleName;
                contactsModel.FamilyName = contact.FamilyName;
                contactsModel.NameSuffix = contact.NameSuffix;
                contactsModel.DisplayName = contact.DisplayName;
                List<string> phonesNumberList = new List<string>();

                foreach (ContactPhone phones in contact.Phones)
                {
                    phonesNumberList.Add(phones.PhoneNumber);
                }

                contactsModel.PhonesNumberList = phonesNumberList;

                List<string> emailsNumberList = new List<string>();

                foreach (ContactEmail email in contact.Emails)
                {
                    emailsNumberList.Add(email.EmailAddress);
                }
                contactsModel.ContactEmailList = emailsNumberList;
                return contactsModel;

            }
            catch (Exception)
            {
                await _secureStorageService.SetAsync("file_picker", "false");
                return null;
            }
        }
        #endregion
    }
}
