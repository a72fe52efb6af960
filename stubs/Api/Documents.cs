using System.Globalization;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Document;

namespace CalreTix.Stubs.Api;

/// <summary>
/// documents/v4 and config/v5/documentCategories: the country's document categories and the
/// worker's documents, whose bytes are kept as uploaded and downloaded back unchanged.
/// </summary>
public static class Documents
{
    /// <summary>
    /// The CV's document type (the app's config.json DocumentTypeCode).
    /// </summary>
    private const string CvType = "DMSCV";

    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("config/v5/documentCategories", (HttpContext c) => store.Open(c, w =>
        {
            var country = store.Country(Store.CountryOf(c, w));
            if (country == null)
            {
                return Api.NotFound("COUNTRY_NOT_FOUND", "Unknown country.");
            }
            var userType = Api.Query(c, "UserType");
            var categories = Api.Copy(country.DocumentCategories)
                .Where(k => string.IsNullOrEmpty(userType) || string.IsNullOrEmpty(k.UsertType) || k.UsertType.Split(',').Contains(userType, StringComparer.OrdinalIgnoreCase))
                .ToList();
            categories.ForEach(k => k.Locale = Api.Query(c, "locale") ?? k.Locale);
            return Api.Json(categories);
        }));

        app.MapGet("documents/v4/latestcv", (HttpContext c) => store.Signed(c, w =>
        {
            var cv = w.Documents.Where(d => d.DocumentType == CvType).OrderByDescending(d => d.LastUpdateddate).Take(1).ToList();
            return Api.Json(new DocumenListResponse { Count = cv.Count, Documents = cv });
        }));

        app.MapGet("documents/v4/DocumentList", (HttpContext c) => store.Signed(c, w =>
        {
            var source = Api.Query(c, "documentSourceApplication");
            var categories = store.Country(w.Identity.Country)?.DocumentCategories ?? new List<DocumentCategoryDetails>();
            var documents = w.Documents.Where(d => string.IsNullOrEmpty(source)
                || string.Equals(CategoryOf(categories, d)?.DocumentSourceSystem, source, StringComparison.OrdinalIgnoreCase)).ToList();
            return Api.Json(new DocumenListResponse { Count = documents.Count, Documents = documents });
        }));

        app.MapPost("documents/v4/upLoadDocument", async (HttpContext c) =>
        {
            var request = await Api.Body<UploadDocumentRequest>(c);
            return store.Signed(c, w =>
            {
                var (status, result) = Upload(store, w, request);
                return Api.Json(result, status);
            });
        });

        app.MapPost("documents/v4/download", async (HttpContext c) =>
        {
            var request = await Api.Body<DocumentRequest>(c);
            return store.Signed(c, w =>
            {
                var id = request?.Documents?.FirstOrDefault()?.DocumentId ?? string.Empty;
                return w.Files.TryGetValue(id, out var file)
                    ? Api.Json(new DownLoadDocumentResponse { DocumentContent = file.Content, FileName = file.Name, Message = "Success", StatusCode = "200" })
                    : Api.NotFound("DOCUMENT_NOT_FOUND", "No such document.");
            });
        });

        app.MapPost("documents/v4/deleteDocument", async (HttpContext c) =>
        {
            var request = await Api.Body<DocumentRequest>(c);
            return store.Signed(c, w =>
            {
                var ids = request?.Documents?.Select(d => d.DocumentId).ToList() ?? new List<string>();
                var removed = w.Documents.Where(d => ids.Contains(d.DocumentId)).ToList();
                if (removed.Count == 0)
                {
                    return Api.NotFound("DOCUMENT_NOT_FOUND", "No such document.");
                }
                removed.ForEach(d =>
                {
                    w.Documents.Remove(d);
                    w.Files.Remove(d.DocumentId);
                });
                return Api.Json(new DeleteDocumentResponse
                {
                    DeleteDocuments = string.Join(", ", removed.Select(d => "Document " + d.DocumentId + " deleted successfully")),
                });
            });
        });
    }

    /// <summary>
    /// Stores each document of the request in its category (matched by document type code);
    /// answers the status and the list of UploadDocumentResponse, or the error.
    /// </summary>
    public static (int Status, object Result) Upload(Store store, Worker w, UploadDocumentRequest request)
    {
        if (request?.Documents == null || request.Documents.Count == 0)
        {
            return (400, new CustomError { Type = "FIELD_VALIDATION_ERROR", Message = "No document to upload.", TypeCode = "400" });
        }
        var categories = store.Country(w.Identity.Country)?.DocumentCategories ?? new List<DocumentCategoryDetails>();
        var answers = new List<UploadDocumentResponse>();
        foreach (var document in request.Documents)
        {
            var category = categories.FirstOrDefault(k => k.DocumentTypeCode == document.DocumentType
                && (string.IsNullOrEmpty(request.DocumentSourceApplication) || string.Equals(k.DocumentSourceSystem, request.DocumentSourceApplication, StringComparison.OrdinalIgnoreCase)));
            if (category == null)
            {
                return (400, new CustomError { Type = "FIELD_VALIDATION_ERROR", Message = "Unknown document type " + document.DocumentType + ".", TypeCode = "400" });
            }
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(document.DocumentContent ?? string.Empty);
            }
            catch (FormatException)
            {
                bytes = Array.Empty<byte>();
            }
            if (bytes.Length == 0)
            {
                return (400, new CustomError { Type = "MaliciousFile", Message = "The file could not be read.", TypeCode = "400" });
            }
            if (category.UpLoadSizeInMb > 0 && bytes.Length > category.UpLoadSizeInMb * 1024 * 1024)
            {
                return (400, new CustomError { Type = "FILE_TOO_LARGE", Message = "The file is larger than " + category.UpLoadSizeInMb + " MB.", TypeCode = "400" });
            }
            var id = store.NewId();
            w.Files[id] = new StoredFile { Name = document.DocumentName, Content = document.DocumentContent };
            w.Documents.Add(new DocumentList
            {
                DocumentId = id,
                DocumentTypeId = category.DocumentTypeId,
                DocumentType = category.DocumentTypeCode,
                DocumentName = document.DocumentName,
                DocumentDescription = document.DocumentDescription,
                LastUpdateddate = DateTime.Now,
            });
            answers.Add(new UploadDocumentResponse { DocumentId = int.Parse(id, CultureInfo.InvariantCulture), Status = "Success", StatusCode = 201, Message = "Uploaded" });
        }
        return (200, answers);
    }

    private static DocumentCategoryDetails CategoryOf(List<DocumentCategoryDetails> categories, DocumentList document)
        => categories.FirstOrDefault(k => !string.IsNullOrEmpty(document.DocumentTypeId) ? k.DocumentTypeId == document.DocumentTypeId : k.DocumentTypeCode == document.DocumentType);
}
