/*
 * Saves byte content to the device's Downloads area and opens it in another app. It also serves
 * localized text from a JSON cache built from bundled resx assets. On Android 10 (API 29) and
 * later, files go through MediaStore.Downloads; earlier versions write into the app's external
 * Downloads folder and share the file through a FileProvider URI. GetResText, WriteResFile and
 * RemoveResFile share one JSON file in the personal documents folder, so the last two decide what
 * GetResText reads next.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Webkit;
using AndroidX.Core.Content;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Helpers;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Java.IO;
using Uri = Android.Net.Uri;
using File = Java.IO.File;
using System.Xml.Linq;
using System.Linq;

namespace CalreTix.Core.Platforms
{
    public class FileService : IFileService
    {
        private const string Lang = "Lang : ";
        private const string Spertor = "::";
        private readonly ISecureStorage _secureStorageService;
        private readonly IEssentialsService _essentialsService;
        public FileService(ISecureStorage secureStorageService, IEssentialsService essentialsService)
        {
            _secureStorageService = secureStorageService;
            _essentialsService = essentialsService;
        }
        /// <summary>
        /// Opens only after the save has completed, since the viewer needs the finished content at
        /// the returned URI.
        /// </summary>
        public async Task SaveOpenPdfAsync(byte[] fileData, string fileName)
        {
            var uri = await SavePdfAsync(fileData, fileName);
            OpenPdf(uri);
        }
        public async Task SaveAndOpenFileAsync(byte[] fileData, string fileName)
        {
            await SaveFileAndOpenAsync(fileData, fileName);
        }
        /// <summary>
        /// GrantReadUriPermission lets the chosen viewer read the content URI, and NoHistory keeps
        /// the viewer off the back stack once the user leaves it. StartActivity throws
        /// ActivityNotFoundException when no installed app handles PDFs.
        /// </summary>
        private static void OpenPdf(Uri uri)
        {
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, "application/pdf");
            intent.AddFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            intent.AddFlags(ActivityFlags.NoHistory);
            Platform.CurrentActivity.StartActivity(intent);
        }
        /// <summary>
        /// Returns the URI that is later passed to the viewer: a MediaStore Downloads entry on API
        /// 29 and later, or a FileProvider URI below that.
        /// </summary>
        private static async Task<Uri> SavePdfAsync(byte[] fileData, string fileName)
        {
            var contentValues = new ContentValues();
            var resolver = Platform.AppContext.ContentResolver;
            contentValues.Put("mime_type", "application/pdf");
            contentValues.Put("_display_name", fileName);
            Uri uri;

            // API 29 is Android 10, the first level where MediaStore.Downloads exists; below it
            // the fallback path is used.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                uri = resolver?.Insert(MediaStore.Downloads.ExternalContentUri, contentValues);
                // A null URI, whether the resolver is missing or the provider refused the row,
                // throws here instead of writing.
                if (uri == null)
                {
                    throw new ArgumentNullException();
                }

                // The stream is flushed before the using block disposes it, so the bytes are in
                // the new Downloads entry before the URI is handed out.
                using (var stream = resolver.OpenOutputStream(uri))
                {
#pragma warning disable CA1416 // Validate platform compatibility
                    await stream.WriteAsync(fileData);
#pragma warning restore CA1416 // Validate platform compatibility
                    await stream.FlushAsync();
                    stream.Close();
                }
            }
            else
            {
                uri = SaveInDownloadsBelowQ(Platform.AppContext, fileData, fileName);
            }
            return uri;
        }
        /// <summary>
        /// Writes into the app-specific external Downloads folder, overwriting any file of the same
        /// name, then wraps it in a content URI with authority &lt;package&gt;.fileprovider. A
        /// FileProvider with that authority and a path covering this folder must be declared in the
        /// manifest, or GetUriForFile throws.
        /// </summary>
        private static Uri SaveInDownloadsBelowQ(Context appContext, byte[] fileData, string fileName)
        {
            var filePath = System.IO.Path.Combine(appContext.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).ToString(), fileName);
            System.IO.File.WriteAllBytes(filePath, fileData);
            var uri = FileProvider.GetUriForFile(appContext, appContext.PackageName + ".fileprovider", new File(filePath));
            return uri;
        }

        public async Task<byte[]> GetJpgFromHeicorheif(string path, string fileName)
        {
            return await Task.FromResult(null as byte[]);
        }

        #region Private Methods

        /// <summary>
        /// Maps a file name to a type value by testing, in this order, whether the lowercased name
        /// contains each FileFormats extension value anywhere, not just at the end. The first hit
        /// wins, so a name containing both the PDF and the PNG extension values maps to the PDF
        /// value. No hit gives an empty string.
        /// </summary>
        private static string GetExtension(string fileName)
        {
            var name = fileName.ToLower();
            if (name.Contains(FileFormats.Instance.PdfExtension))
            {
                return FileFormats.Instance.Pdf;
            }
            else if (name.Contains(FileFormats.Instance.JpgExtension))
            {
                return FileFormats.Instance.JpgAndroidExtension;
            }
            else if (name.Contains(FileFormats.Instance.JpegExtension))
            {
                return FileFormats.Instance.JpgAndroid;
            }
            else if (name.Contains(FileFormats.Instance.TiffExtension))
            {
                return FileFormats.Instance.TiffAndroid;
            }
            else if (name.Contains(FileFormats.Instance.BmpExtension))
            {
                return FileFormats.Instance.BmpAndroid;
            }
            else if (name.Contains(FileFormats.Instance.PngExtension))
            {
                return FileFormats.Instance.PngAndroid;
            }
            else if (name.Contains(FileFormats.Instance.DocExtension))
            {
                return FileFormats.Instance.DocAndroid;
            }
            else if (name.Contains(FileFormats.Instance.DocxExtension))
            {
                return FileFormats.Instance.DocxAndroid;
            }
            else if (name.Contains(FileFormats.Instance.TextExtension))
            {
                return FileFormats.Instance.TextAndroid;
            }
            else if (name.Contains(FileFormats.Instance.XlsExtension))
            {
                return FileFormats.Instance.XlsAndroid;
            }
            else if (name.Contains(FileFormats.Instance.XlsxExtension))
            {
                return FileFormats.Instance.XlsxAndroid;
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion
        /// <summary>
        /// Stores "True" under the file_picker key in secure storage before anything else. It then
        /// saves and opens the file like the PDF path, but with a type taken from GetExtension.
        /// </summary>
        public async System.Threading.Tasks.Task SaveFileAndOpenAsync(byte[] fileData, string fileName)
        {
            await _secureStorageService.SetAsync("file_picker", true.ToString());
            var contentValues = new ContentValues();
            var resolver = Platform.AppContext.ContentResolver;
            // Each branch compares GetExtension's result with a FileFormats extension value and,
            // on a match, puts the paired type under mime_type. When nothing matches, only the
            // display name is put.
            if (GetExtension(fileName) == FileFormats.Instance.PdfExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.Pdf);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.JpgExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.JpgAndroidExtension);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.JpegExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.JpgAndroid);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.TiffExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.TiffAndroid);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.PngExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.PngAndroid);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.DocExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.DocAndroid);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.DocxExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.DocxAndroid);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.TextExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.TextAndroid);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.BmpExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.BmpAndroid);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.XlsExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.XlsAndroid);
            }
            else if (GetExtension(fileName) == FileFormats.Instance.XlsxExtension)
            {
                contentValues.Put("mime_type", FileFormats.Instance.XlsxAndroid);
            }
            contentValues.Put("_display_name", fileName);

            Uri uri;
            // Same API 29 split as SavePdfAsync: a MediaStore Downloads entry from API 29 on, a
            // FileProvider URI below.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                uri = resolver?.Insert(MediaStore.Downloads.ExternalContentUri, contentValues);
                if (uri == null)
                {
                    throw new ArgumentNullException();
                }



                using (var stream = resolver.OpenOutputStream(uri))
                {
#pragma warning disable CA1416 // Validate platform compatibility
                    await stream.WriteAsync(fileData);
#pragma warning restore CA1416 // Validate platform compatibility
                    await stream.FlushAsync();
                    stream.Close();
                }
            }
            else
            {
                uri = SaveInDownloadsBelowQ(Platform.AppContext, fileData, fileName);
            }
            // The intent type is GetExtension's result, which is an empty string when no extension
            // value matched.
            var type = GetExtension(fileName);
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, type);
            intent.AddFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            intent.AddFlags(ActivityFlags.NoHistory);
            Platform.CurrentActivity.StartActivity(intent);
        }

        /// <summary>
        /// Looks up key in the cached JSON resource file, building that file from the bundled
        /// AppResources resx for the device language on first use. Any exception, including a key
        /// absent from the file, makes it return key itself, so a missing entry shows as its key.
        /// </summary>
        public async Task<string> GetResText(string key)
        {
            try
            {
                var _localeResourse = await _essentialsService.GetDeviceLanguage();
                var resFile = GetJsonFilePath();
                var assets = Platform.CurrentActivity.Assets;
                // The cache is built only when the file is absent. An existing file is used as is,
                // even if the device language has changed since, until RemoveResFile deletes it or
                // WriteResFile replaces it.
                if (!System.IO.File.Exists(resFile))
                {
                    var file = GetFileName(_localeResourse.ToLower());
                    Stream stream;
                    // Opening a missing asset throws, so a language without its own resx falls
                    // back to the English AppResources.resx.
                    try
                    {
                        stream = assets.Open(file);
                    }
                    catch
                    {
                        stream = assets.Open(GetFileName("en"));
                    }
                    using (var reader = new StreamReader(stream))
                    {
                        // Each <data> element's name attribute and trimmed <value> text become one
                        // entry, and the list is written as {"resource": [{"name": ..., "value":
                        // ...}]}.
                        var xelements = XElement.Parse(reader.ReadToEnd()).Elements("data");
                        var dictionary = xelements.Select(el  => new
                        {
                            name = el.Attribute("name").Value,
                            value = el.Element("value").Value.Trim()
                        }).ToList();
                        var json = JsonConvert.SerializeObject(new
                        {
                            resource = dictionary
                        });
                        System.IO.File.WriteAllText(resFile, json);
                    }
                }
                var res = JsonConvert.DeserializeObject<Root>(System.IO.File.ReadAllText(resFile));
                // Find returns null when no entry has this Key; reading .Value then throws, and
                // the catch turns that into returning key.
                var value = res.Resource.Find((ResourceItem a) => a.Key == key).Value;
                return value;
            }
            catch (Exception ex)
            {
                return key;
            }
        }
        private static string GetJsonFilePath()
        {
            var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var res = System.IO.Path.Combine(path, "resfile.json");
            return res;
        }
        /// <summary>
        /// Builds the asset name from the ISO code: "en" gives AppResources.resx and "fr" gives
        /// AppResources.fr.resx.
        /// </summary>
        private static string GetFileName(string langIsoCode)
        {
            string fileName = "AppResources";
            if (langIsoCode.ToLower() != "en")
            {
                fileName += "." + langIsoCode.ToLower();
            }
            fileName += ".resx";
            return fileName;
        }
        /// <summary>
        /// Replaces the cache file that GetResText reads. Returns false for null or empty json or
        /// when writing throws, and true after a successful write. The json is not checked here, so
        /// malformed content makes later GetResText calls return their keys.
        /// </summary>
        public bool WriteResFile(string json)
        {
            var result = false;
            try
            {
                if (string.IsNullOrEmpty(json))
                {
                    return result;
                }
                System.IO.File.WriteAllText(GetJsonFilePath(), json);
                result = true;
            }
            catch (Exception ex)
            {
            }
            return result;
        }
        /// <summary>
        /// Deletes the cache so the next GetResText call rebuilds it from the assets; returns true
        /// whether or not the deletion succeeded.
        /// </summary>
        public bool RemoveResFile()
        {
            try
            {
                System.IO.File.Delete(GetJsonFilePath());
            }
            catch (Exception ex)
            {
            }
            return true;
        }
    }
}
