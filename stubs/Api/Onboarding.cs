/*
 * Registers endpoints that serve a country's form metadata and static lists and keep a worker's
 * onboarding data in the store: registered sets of values, uploaded files, address history,
 * payroll tax forms and salary rows. Posted sets are first renamed to the case of the metadata's
 * mapping fields and stripped of empty upload ids, then merged by Register into the worker's
 * stored sets; when any posted set asks ValidateOnly, none is stored. An upload is kept in the
 * worker's files, and its name is written into the set of the matching upload field. Ending
 * onboarding needs the process id that starting it registered. A payroll tax form must be
 * generated before it can be approved, and approving it can add a salary row and change the
 * onboarding status.
 */
using System.Globalization;
using CalreTix.BusinessLogic.Models.Onboarding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalreTix.Stubs.Api;

/// <summary>
/// onboarding/v3 and config/v5/OnboardingMetaData: the metadata of the country's forms, their
/// static lists, and what the worker registered (sets of values), uploaded, and filed for the
/// payroll tax.
/// </summary>
public static class Onboarding
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("config/v5/OnboardingMetaData", (HttpContext c) => store.Open(c, w =>
        {
            var setName = Api.Query(c, "SetName") ?? string.Empty;
            var country = store.Country(Store.CountryOf(c, w));
            return country != null && country.Metadata.TryGetValue(setName, out var metadata)
                ? Results.Text(metadata.ToString(Formatting.None), "application/json")
                : Api.NotFound("METADATA_NOT_FOUND", "No metadata named " + setName + ".");
        }));

        app.MapPost("onboarding/v3/staticdata", async (HttpContext c) =>
        {
            var request = await Api.Body<StaticDataRequest>(c);
            return store.Open(c, w =>
            {
                var answer = new JObject();
                foreach (var wanted in request?.ApiRequests ?? new List<FieldDataApiRequest>())
                {
                    if (wanted.FieldListApi != null && store.StaticData.TryGetValue(wanted.FieldListApi, out var list))
                    {
                        answer[wanted.Mappingfield ?? wanted.FieldListApi] = JArray.FromObject(list);
                    }
                }
                return Results.Text(answer.ToString(Formatting.None), "application/json");
            });
        });

        app.MapGet("onboarding/v3/registeredinfo", (HttpContext c) => store.Signed(c, w =>
            Results.Text(JsonConvert.SerializeObject(w.RegisteredInfo), "application/json")));

        app.MapPost("onboarding/v3/registeredinfo", async (HttpContext c) =>
        {
            var text = await Api.BodyText(c);
            return store.Signed(c, w =>
            {
                JToken body;
                try
                {
                    body = JToken.Parse(text);
                }
                catch (JsonException)
                {
                    return Api.Invalid("The body must be a set {Set, Values} or a list of sets.");
                }
                var sets = body is JArray array ? array.Children<JObject>().ToList() : body is JObject single ? new List<JObject> { single } : new List<JObject>();
                if (sets.Count == 0 || sets.Any(s => string.IsNullOrEmpty((string)s["Set"]) || s["Values"] == null))
                {
                    return Api.Invalid("Each set needs Set and Values.");
                }
                var validateOnly = sets.Any(s => (bool?)s["ValidateOnly"] == true);
                var metadata = store.Country(Store.CountryOf(c, w))?.Metadata.Values ?? Enumerable.Empty<JToken>();
                var saved = validateOnly ? sets.Select(s => new RegisteredSet { Set = (string)s["Set"], Values = s["Values"] }).ToList() : sets.Select(s => Register(store, w, (string)s["Set"], KeepUploads(FormNames(s["Values"], (string)s["Set"], metadata), (string)s["Set"], metadata))).ToList();
                return Api.Json(new { statusCode = 200, isSuccessful = true, value = saved, error = (string)null });
            });
        });

        app.MapGet("onboarding/v3/StartOnboarding", (HttpContext c) => store.Signed(c, w =>
        {
            var processId = int.Parse(store.NewId(), CultureInfo.InvariantCulture);
            Register(store, w, "OnboardingProcessId", processId);
            return Api.Json(new StartOnboardingResponse { OnboardingProcessId = processId });
        }));

        app.MapPost("onboarding/v3/endonboarding", async (HttpContext c) =>
        {
            var request = await Api.Body<EndOnboardingRequest>(c);
            return store.Signed(c, w =>
            {
                var processId = w.RegisteredInfo.FirstOrDefault(s => s.Set == "OnboardingProcessId")?.Values;
                if (request == null || processId == null || (int)processId != request.OnboardingProcessId)
                {
                    return Api.Invalid("No onboarding was started with this process id.");
                }
                Register(store, w, "OnboardingStatus", JObject.FromObject(new { statusId = 2, description = "Submitted", onboardingAllowed = false, rectificationAllowed = true }));
                if (w.Profile?.OnboardingStatus != null)
                {
                    w.Profile.OnboardingStatus.StatusId = "2";
                    w.Profile.OnboardingStatus.Description = "Submitted";
                    w.Profile.OnboardingStatus.OnboardingEnabled = false;
                    w.Profile.OnboardingStatus.RectificationEnabled = true;
                }
                return Api.Ok();
            });
        });

        app.MapPost("onboarding/v3/uploadonboarding", async (HttpContext c) =>
        {
            var request = await Api.Body<UploadOnboardingRequest>(c);
            return store.Signed(c, w =>
            {
                if (string.IsNullOrEmpty(request?.Content))
                {
                    return Api.Invalid("content is required.");
                }
                // The document is kept under its name, which is its file id: the id goes in the
                // worker's set under the name of the form's upload field of its type.
                var name = "onboarding-" + request.TypeDocId + request.FileExtension;
                w.Files[name] = new StoredFile { Name = name, Content = request.Content };
                var upload = UploadFields(store.Country(Store.CountryOf(c, w))?.Metadata.Values ?? Enumerable.Empty<JToken>()).FirstOrDefault(u => u.Type == request.TypeDocId.ToString(CultureInfo.InvariantCulture));
                if (upload.Set != null)
                {
                    var path = upload.Set.Split('/');
                    Register(store, w, path[0], path.Skip(1).Reverse().Aggregate((JToken)new JObject { [upload.Name] = name }, (values, part) => new JObject { [part] = values }));
                }
                return Api.Text(name);
            });
        });

        app.MapGet("onboarding/v3/downloadonboarding", (HttpContext c) => store.Signed(c, w =>
        {
            var id = Api.Query(c, "fileID") ?? string.Empty;
            if (!w.Files.TryGetValue(id, out var file))
            {
                return Api.NotFound("FILE_NOT_FOUND", "No such file.");
            }
            var bytes = Convert.FromBase64String(file.Content);
            return Api.Json(new DownloadOnboardingResponse { PathDoc = file.Name, FileExtension = Path.GetExtension(file.Name), FileSize = bytes.Length, Content = bytes });
        }));

        app.MapGet("onboarding/v3/Addresshistory", (HttpContext c) => store.Signed(c, w => Api.Json(w.AddressHistory)));

        app.MapPost("onboarding/v3/SaveAddress", async (HttpContext c) =>
        {
            var request = await Api.Body<JObject>(c);
            return store.Signed(c, w =>
            {
                if (request?["Values"] is not JObject values)
                {
                    return Api.Invalid("Values are required.");
                }
                var id = store.NewId();
                w.AddressHistory[id] = values;
                return Api.Text(JsonConvert.SerializeObject(new { Id = id }));
            });
        });

        app.MapPost("onboarding/v3/registerdocument", async (HttpContext c) =>
        {
            var request = await Api.Body<JObject>(c);
            return store.Signed(c, w =>
            {
                if (request?["Values"] is not JObject values)
                {
                    return Api.Invalid("Values are required.");
                }
                var form = new PayrollTaxForm { Id = store.NewId(), Values = values };
                w.PayrollTax.Add(form);
                return Api.Text(JsonConvert.SerializeObject(new { form.Id }));
            });
        });

        app.MapGet("onboarding/v3/generatedocument", (HttpContext c) => store.Signed(c, w =>
        {
            var form = w.PayrollTax.FirstOrDefault(f => f.Id == Api.Query(c, "PayrollTaxId"));
            if (form == null)
            {
                return Api.NotFound("PAYROLLTAX_NOT_FOUND", "No such payroll tax form.");
            }
            form.Generated = true;
            w.Files[form.Id] = new StoredFile { Name = "payrolltax-" + form.Id + ".pdf", Content = Convert.ToBase64String(store.PayslipPdf) };
            return Api.Text(JsonConvert.SerializeObject(new { form.Id, Status = "Generated" }));
        }));

        app.MapGet("onboarding/v3/approvedocument", (HttpContext c) => store.Signed(c, w =>
        {
            var form = w.PayrollTax.FirstOrDefault(f => f.Id == Api.Query(c, "PayrollTaxId"));
            if (form == null)
            {
                return Api.NotFound("PAYROLLTAX_NOT_FOUND", "No such payroll tax form.");
            }
            if (!form.Generated)
            {
                return Api.Error(400, "DOCUMENT_NOT_GENERATED", "The form was not generated yet.");
            }
            form.Approved = true;
            if (form.Values["-6"]?.Type == JTokenType.Boolean && (bool)form.Values["-6"])
            {
                AddSalaryRow(store, w, true);
            }
            if (w.Profile?.OnboardingStatus?.StatusId == "R20")
            {
                w.Profile.OnboardingStatus.StatusId = "R30";
                w.Profile.OnboardingStatus.OnboardingEnabled = false;
            }
            return Api.Text(JsonConvert.SerializeObject(new { form.Id, Status = "Approved" }));
        }));

        app.MapPost("onboarding/v3/registersalarydata", async (HttpContext c) =>
        {
            var request = await Api.Body<JObject>(c);
            return store.Signed(c, w =>
            {
                if (request?["Values"] is not JObject values)
                {
                    return Api.Invalid("Values are required.");
                }
                var id = store.NewId();
                w.SalaryData[id] = values;
                return Api.Text(JsonConvert.SerializeObject(new { Id = id }));
            });
        });

        app.MapGet("onboarding/v3/salarydata", (HttpContext c) => store.Signed(c, w => Api.Json(w.SalaryData)));

        app.MapDelete("onboarding/v3/DeleteEmergencyContact", (HttpContext c) => store.Signed(c, w =>
        {
            var id = Api.Query(c, "id");
            var contact = w.RegisteredInfo.Select(s => s.Values).OfType<JObject>()
                .SelectMany(v => v.Properties()).Select(p => p.Value).OfType<JArray>()
                .SelectMany(a => a.Children<JObject>())
                .FirstOrDefault(o => o["2"] != null && o["2"].ToString() == id);
            if (contact == null)
            {
                return Api.NotFound("CONTACT_NOT_FOUND", "No such emergency contact.");
            }
            contact.Remove();
            return Api.Text(JsonConvert.SerializeObject(new { Id = id, Status = "Deleted" }));
        }));
    }

    /// <summary>
    /// Stores the values of a set: an object is merged into the stored one (lists replaced, but a
    /// list of records with ids, key "2" as the emergency contacts, takes a posted record as a new
    /// one with a new id, or in place of the record of its id), any other value replaces it.
    /// </summary>
    private static RegisteredSet Register(Store store, Worker w, string set, JToken values)
    {
        var existing = w.RegisteredInfo.FirstOrDefault(s => s.Set == set);
        if (existing == null)
        {
            existing = new RegisteredSet { Set = set, Id = store.NewId(), Values = values.DeepClone() };
            w.RegisteredInfo.Add(existing);
        }
        else if (existing.Values is JObject stored && values is JObject changes)
        {
            changes = (JObject)changes.DeepClone();
            foreach (var records in changes.Properties().Where(p => stored[p.Name] is JArray && p.Value is JArray posted && posted.Any() && posted.All(r => r is JObject o && o.ContainsKey("2"))))
            {
                var list = (JArray)stored[records.Name].DeepClone();
                foreach (var record in records.Value.Children<JObject>())
                {
                    record["2"] = string.IsNullOrEmpty((string)record["2"]) ? int.Parse(store.NewId(), CultureInfo.InvariantCulture) : record["2"];
                    list.Children<JObject>().Where(o => o["2"]?.ToString() == record["2"].ToString()).ToList().ForEach(o => o.Remove());
                    list.Add(record.DeepClone());
                }
                records.Value = list;
            }
            stored.Merge(changes, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Merge });
        }
        else
        {
            existing.Values = values.DeepClone();
        }
        return existing;
    }

    /// <summary>
    /// The values under the names the set's forms give their fields (the mapping fields of the
    /// metadata's windows of the set or of its parts, "Set/Part"): a posted name that differs from
    /// one only in case (the app's model NumSs for the form's NumSS) is kept as the forms read it.
    /// </summary>
    private static JToken FormNames(JToken values, string set, IEnumerable<JToken> metadata)
    {
        var names = metadata.SelectMany(m => m.SelectTokens("$.*[*]")).Where(window => (string)window["setName"] == set || ((string)window["setName"])?.StartsWith(set + "/") == true)
            .SelectMany(window => window["fieldDef"].Select(field => (string)field["mappingfield"])).Where(name => name != null)
            .GroupBy(name => name, StringComparer.OrdinalIgnoreCase).ToDictionary(name => name.Key, name => name.Key, StringComparer.OrdinalIgnoreCase);
        JToken Named(JToken token) => token switch
        {
            JObject values => new JObject(values.Properties().Select(p => new JProperty(names.GetValueOrDefault(p.Name, p.Name), Named(p.Value)))),
            JArray items => new JArray(items.Select(Named)),
            _ => token
        };
        return Named(values);
    }

    /// <summary>
    /// The values without the empty file ids that a form's save sends for its uploaded documents:
    /// the uploads store those ids, and the form's save leaves them.
    /// </summary>
    private static JToken KeepUploads(JToken values, string set, IEnumerable<JToken> metadata)
    {
        foreach (var upload in UploadFields(metadata))
        {
            var path = upload.Set.Split('/');
            if (path[0] == set && values.SelectToken(string.Join(".", path.Skip(1).Append(upload.Name))) is JValue { Value: "" } empty)
            {
                empty.Parent.Remove();
            }
        }
        return values;
    }

    /// <summary>
    /// The forms' fields saved by SpainUpload: the set of their window, their name, and the id of
    /// their document type (their DocumentType among the options of the field of the form that
    /// their DocumentHiddenArray names).
    /// </summary>
    private static IEnumerable<(string Set, string Name, string Type)> UploadFields(IEnumerable<JToken> metadata)
    {
        foreach (var form in metadata)
        {
            var fields = form.SelectTokens("$.*[*]").SelectMany(window => window["fieldDef"].Select(field => (Set: (string)window["setName"], Field: field))).ToList();
            foreach (var (set, field) in fields)
            {
                var interfaces = JArray.Parse((string)field["resinterface"] ?? "[]");
                string Interface(string type) => (string)interfaces.FirstOrDefault(i => (string)i["type"] == type)?["action"];
                if (Interface("SaveData") == "SpainUpload")
                {
                    var types = fields.FirstOrDefault(f => f.Field["no"]?.ToString() == Interface("DocumentHiddenArray")).Field?["staticData"];
                    yield return (set, (string)field["mappingfield"], (string)types?.FirstOrDefault(t => (string)t["description"] == Interface("DocumentType"))?["id"]);
                }
            }
        }
    }

    private static void AddSalaryRow(Store store, Worker w, bool registered)
    {
        w.SalaryData[store.NewId()] = new JObject
        {
            ["60"] = "LHK",
            ["100"] = registered,
            ["40"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
        };
    }
}
