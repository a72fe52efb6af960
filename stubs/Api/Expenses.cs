using System.Globalization;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Expenses;

namespace CalreTix.Stubs.Api;

/// <summary>
/// expenses: the worker's contracts and projects, declarations (saved here or through
/// publishevent "processsavedeclaration") and their attachments.
/// </summary>
public static class Expenses
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("expenses/contracts", (HttpContext c) => store.Signed(c, w => Api.Json(new ContractsModel { Contracts = w.ExpenseContracts })));

        app.MapGet("expenses/entitiesbydate", (HttpContext c) => store.Signed(c, w =>
        {
            var businessUnit = Api.Query(c, "businessUnit") ?? string.Empty;
            return w.ExpenseProjects.TryGetValue(businessUnit, out var projects) && projects.Count > 0
                ? Api.Json(new DecalarationEntitiesModel { Projects = projects })
                : Api.NotFound("ENTITIES_NOT_FOUND", "No projects for business unit " + businessUnit + ".");
        }));

        app.MapPost("expenses/savedeclaration", async (HttpContext c) =>
        {
            var model = await Api.Body<DeclarationUploadModel>(c);
            return store.Signed(c, w =>
            {
                var (status, result) = Save(store, w, model);
                return Api.Json(result, status);
            });
        });

        app.MapGet("expenses/declarationslist", (HttpContext c) => store.Signed(c, w =>
        {
            var from = Dates.ParseDay(Api.Query(c, "From")) ?? DateTime.MinValue;
            var to = Dates.ParseDay(Api.Query(c, "To")) ?? DateTime.MaxValue;
            var found = w.Declarations.Where(d => Dates.ParseDay(d.Date) is { } date && from <= date && date <= to).ToList();
            return found.Count == 0
                ? Api.NotFound("DECLARATIONS_NOT_FOUND", "No declarations in this period.")
                : Api.Json(new DeclarationsModel { Declarations = found });
        }));

        app.MapGet("expenses/getdeclaration", (HttpContext c) => store.Signed(c, w =>
        {
            var declaration = Find(w, Api.Query(c, "entryNo"));
            return declaration == null ? Api.NotFound("DECLARATION_NOT_FOUND", "No such declaration.") : Api.Json(WithContents(w, declaration));
        }));

        app.MapDelete("expenses/deletedeclaration", (HttpContext c) => store.Signed(c, w =>
        {
            var declaration = Find(w, Api.Query(c, "entryNo"));
            if (declaration == null)
            {
                return Api.NotFound("DECLARATION_NOT_FOUND", "No such declaration.");
            }
            if (declaration.ApprovalStatus == "Approved")
            {
                return Api.Error(400, "DECLARATION_NOT_EDITABLE", "An approved declaration can't be deleted.");
            }
            w.Declarations.Remove(declaration);
            return Api.Json(true);
        }));

        app.MapGet("expenses/downloaddocument", (HttpContext c) => store.Signed(c, w =>
        {
            var id = Api.Query(c, "documentid") ?? string.Empty;
            return w.Files.TryGetValue(id, out var file)
                ? Api.Json(new FileAttachmentModel { EntryNo = int.Parse(id, CultureInfo.InvariantCulture), Name = file.Name, FileName = file.Name, Content = file.Content })
                : Api.NotFound("DOCUMENT_NOT_FOUND", "No such document.");
        }));
    }

    /// <summary>
    /// Saves a new declaration (EntryNo 0) or changes one; answers the status and either a
    /// SaveDeclarationModel or the error. A document sent with content is stored, unless it is
    /// one the declaration already has (its EntryNo), as an edit sends it back.
    /// </summary>
    public static (int Status, object Result) Save(Store store, Worker w, DeclarationUploadModel model)
    {
        if (model == null)
        {
            return Invalid("A declaration is required.");
        }
        var contract = w.ExpenseContracts.FirstOrDefault(k => k.BusinessUnitCode == model.BusinessUnit);
        if (contract == null)
        {
            return Invalid("Unknown business unit " + model.BusinessUnit + ".");
        }
        var project = w.ExpenseProjects.GetValueOrDefault(contract.BusinessUnitCode)?.FirstOrDefault(p => p.ProjectNumber == model.Project);
        if (project == null)
        {
            return Invalid("Unknown project " + model.Project + ".");
        }
        var workType = project.WorkTypes?.FirstOrDefault(t => t.WorkTypeCode == model.WorkType);
        if (workType == null)
        {
            return Invalid("Unknown expense type " + model.WorkType + ".");
        }
        var wbs = project.Wbss?.FirstOrDefault(x => x.WbsCode == model.Wbs);
        if (wbs == null && project.Wbss?.Count > 1)
        {
            return Invalid("Choose a WBS.");
        }
        var date = Dates.ParseDay(model.Date);
        if (date == null)
        {
            return Invalid("date must be yyyy-MM-ddTHH:mm:ss.");
        }
        if (!(model.Quantity > 0))
        {
            return Invalid("The quantity or amount must be above zero.");
        }

        DeclarationModel declaration;
        if (model.EntryNo is > 0)
        {
            declaration = Find(w, model.EntryNo.Value.ToString(CultureInfo.InvariantCulture));
            if (declaration == null)
            {
                return (404, new CustomError { Type = "DECLARATION_NOT_FOUND", Message = "No such declaration.", TypeCode = "404" });
            }
            if (declaration.ApprovalStatus == "Approved")
            {
                return (400, new CustomError { Type = "DECLARATION_NOT_EDITABLE", Message = "An approved declaration can't be changed.", TypeCode = "400" });
            }
        }
        else
        {
            declaration = new DeclarationModel { EntryNo = int.Parse(store.NewId(), CultureInfo.InvariantCulture), Documents = new List<FileAttachmentModel>() };
        }

        var documents = (declaration.Documents ?? new List<FileAttachmentModel>()).ToList();
        foreach (var document in model.Documents ?? new List<FileAttachmentModel>())
        {
            if (document.ToDelete)
            {
                documents.RemoveAll(d => d.EntryNo == document.EntryNo);
            }
            else if (!string.IsNullOrEmpty(document.Content) && !documents.Exists(d => d.EntryNo == document.EntryNo))
            {
                var id = store.NewId();
                var name = document.Name ?? document.FileName;
                w.Files[id] = new StoredFile { Name = name, Content = document.Content };
                documents.Add(new FileAttachmentModel { EntryNo = int.Parse(id, CultureInfo.InvariantCulture), Name = name, FileName = name, Description = document.Description });
            }
        }
        if (workType.WorkTypeDocuments?.Contains("Mandatory") == true && documents.Count == 0)
        {
            return Invalid("This expense type needs an attachment.");
        }

        declaration.BusinessUnit = contract.BusinessUnitCode;
        declaration.BusinessUnitCodeDescription = contract.BusinessUnitDescription;
        declaration.Project = project.ProjectNumber;
        declaration.ProjectCodeDescription = project.ProjectName;
        declaration.FunctionGroup = project.FunctionGroup;
        declaration.Function = project.Function;
        declaration.Wbs = wbs?.WbsCode;
        declaration.WbsCodeDescription = wbs?.WbsCodeDescription;
        declaration.WorkType = workType.WorkTypeCode;
        declaration.WorkTypeCodeDescription = workType.WorkTypeCodeDescription;
        declaration.WorkTypeDescriptionDetailed = model.WorkTypeDescriptionDetailed ?? workType.WorkTypeCodeDescription;
        declaration.IsSubmit = model.IsSubmit == true;
        declaration.ApprovalStatus = model.IsSubmit == true ? "Submitted" : "Initial";
        declaration.Date = Dates.Day(date.Value);
        declaration.Description = model.Description;
        declaration.Quantity = model.Quantity.Value.ToString(CultureInfo.InvariantCulture);
        declaration.TotalAmount = model.TotalAmount;
        declaration.Documents = documents;
        if (!w.Declarations.Contains(declaration))
        {
            w.Declarations.Add(declaration);
        }
        return (200, new SaveDeclarationModel { EntryNo = declaration.EntryNo.ToString(CultureInfo.InvariantCulture) });
    }

    /// <summary>
    /// One declaration as getdeclaration answers it: its documents carry their content (base64).
    /// </summary>
    private static DeclarationModel WithContents(Worker w, DeclarationModel declaration)
    {
        var copy = Api.Copy(declaration);
        foreach (var document in copy.Documents ?? [])
        {
            document.Content = w.Files.GetValueOrDefault(document.EntryNo.ToString(CultureInfo.InvariantCulture))?.Content ?? string.Empty;
        }
        return copy;
    }

    private static (int, object) Invalid(string message)
        => (400, new CustomError { Type = "FIELD_VALIDATION_ERROR", Message = message, TypeCode = "400" });

    private static DeclarationModel Find(Worker w, string entryNo)
        => w.Declarations.FirstOrDefault(d => d.EntryNo.ToString(CultureInfo.InvariantCulture) == entryNo);
}
