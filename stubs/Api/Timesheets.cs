using System.Globalization;
using CalreTix.BusinessLogic.Models.BackgroundProcess;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Models.Timesheets.ContractsOverview;
using CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;

namespace CalreTix.Stubs.Api;

/// <summary>
/// timesheets/v3: contracts, their timesheets, the hours of each day, attachments, and the week
/// and day copies that SignalR/v5/publishevent carries out.
/// </summary>
public static class Timesheets
{
    private const string Weekly = "weekly";

    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("timesheets/v3/contracts", (HttpContext c) => store.Signed(c, w => Api.Json(new ContractsOverviewModel
        {
            CurrentContracts = w.Contracts.Where(k => k.Current).Select(k => k.Contract).ToList(),
            PreviousContracts = w.Contracts.Where(k => !k.Current).Select(k => k.Contract).ToList(),
        })));

        app.MapGet("timesheets/v3/timesheets", (HttpContext c) => store.Signed(c, w =>
        {
            var contractId = Api.Query(c, "contractId");
            var contract = string.IsNullOrEmpty(contractId) ? w.Contracts.FirstOrDefault(k => k.Current) : Contract(w, contractId);
            if (contract == null)
            {
                return Api.NotFound("CONTRACT_NOT_FOUND", "No such contract.");
            }
            var sheets = w.Timesheets.Where(t => t.ContractId == contract.Contract.ContractId).ToList();
            return Api.Json(new TimesheetsModel
            {
                Period = contract.Period,
                TimePeriod = sheets.GroupBy(t => Start(t).Year).OrderByDescending(g => g.Key).Select(g => new TimesheetsTimePeriodModel
                {
                    Year = g.Key,
                    Timesheets = g.Select(t => new TimesheetsYearTimesheetModel
                    {
                        TimesheetId = t.TimesheetId,
                        ContractId = t.ContractId,
                        Month = Start(t).Month.ToString(CultureInfo.InvariantCulture),
                        StartDate = t.StartDate,
                        EndDate = Dates.Day(End(w, t)),
                        Status = t.Status,
                        TotalFilledHours = Total(t.Days.Values.SelectMany(d => d.HoursEntries)),
                    }).ToList(),
                }).ToList(),
            });
        }));

        app.MapGet("timesheets/v3/timesheets/day-details", (HttpContext c) => store.Signed(c, w =>
        {
            var sheet = Sheet(w, Api.Query(c, "timesheetId"));
            if (sheet == null)
            {
                return Api.NotFound("TIMESHEET_NOT_FOUND", "No such timesheet.");
            }
            var dayId = Api.Query(c, "dayId");
            var date = DayOf(w, sheet, dayId);
            return date == null ? Api.NotFound("DAY_NOT_FOUND", "The day is not in this timesheet.") : Api.Json(Day(w, sheet, date.Value));
        }));

        app.MapGet("timesheets/v3/timesheets/{id}", (HttpContext c, string id) => store.Signed(c, w =>
        {
            var sheet = Sheet(w, id);
            return sheet == null ? Api.NotFound("TIMESHEET_NOT_FOUND", "No such timesheet.") : Api.Json(Details(w, sheet));
        }));

        app.MapPut("timesheets/v3/timesheets/{id}", (HttpContext c, string id) => store.Signed(c, w =>
        {
            var sheet = Sheet(w, id);
            if (sheet == null)
            {
                return Api.NotFound("TIMESHEET_NOT_FOUND", "No such timesheet.");
            }
            if (!Editable(sheet))
            {
                return Api.Error(400, "TIMESHEET_NOT_EDITABLE", "Only a pending or rejected timesheet can be submitted.");
            }
            sheet.Status = "submitted";
            return Api.Ok();
        }));

        app.MapPut("timesheets/v3/timesheets/{id}/reopen", (HttpContext c, string id) => store.Signed(c, w =>
        {
            var sheet = Sheet(w, id);
            if (sheet == null)
            {
                return Api.NotFound("TIMESHEET_NOT_FOUND", "No such timesheet.");
            }
            if (!CanReopen(w, sheet))
            {
                return Api.Error(400, "TIMESHEET_NOT_REOPENABLE", "Only a submitted weekly timesheet can be reopened.");
            }
            sheet.Status = "pending";
            return Api.Ok();
        }));

        app.MapPut("timesheets/v3/timesheets/{id}/{dayId}", async (HttpContext c, string id, string dayId) =>
        {
            var request = await Api.Body<TimesheetDayUpdateRequestModel>(c);
            return store.Signed(c, w => SaveDay(store, w, id, dayId, request));
        });

        app.MapPost("timesheets/v3/timesheets/{id}/document", async (HttpContext c, string id) =>
        {
            var form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : null;
            var file = form?.Files.GetFile("file");
            byte[] bytes = null;
            if (file != null)
            {
                using var stream = new MemoryStream();
                await file.CopyToAsync(stream);
                bytes = stream.ToArray();
            }
            return store.Signed(c, w =>
            {
                var sheet = Sheet(w, id);
                if (sheet == null)
                {
                    return Api.NotFound("TIMESHEET_NOT_FOUND", "No such timesheet.");
                }
                if (bytes == null || bytes.Length == 0)
                {
                    return Api.Invalid("A file is required.");
                }
                var name = string.IsNullOrEmpty(form["FileName"]) ? file.FileName : form["FileName"].ToString();
                var fileId = store.NewId();
                w.Files[fileId] = new StoredFile { Name = name, Content = Convert.ToBase64String(bytes) };
                sheet.Documents.Add(new TimesheetDetailDocumentModel
                {
                    Id = long.Parse(fileId, CultureInfo.InvariantCulture),
                    Name = name,
                    IsIt = bool.TryParse(form["IsIt"], out var isIt) && isIt,
                });
                return Api.Ok();
            });
        });

        app.MapPost("timesheets/v3/timesheet", (HttpContext c) => store.Signed(c, w =>
        {
            var date = Dates.ParseDay(Api.Query(c, "date"));
            if (date == null)
            {
                return Api.Invalid("date must be dd-MM-yyyy.");
            }
            var weekly = w.Contracts.Where(k => k.Current && k.Period == Weekly).ToList();
            var contract = weekly.FirstOrDefault(k => Covers(k, date.Value)) ?? weekly.FirstOrDefault();
            if (contract == null)
            {
                return Api.NotFound("CONTRACT_NOT_FOUND", "No current weekly contract.");
            }
            if (SheetAt(w, contract, date.Value) != null)
            {
                return Api.Error(400, "TIMESHEET_ALREADY_EXISTS", "A timesheet for this week exists.");
            }
            NewSheet(store, w, contract, date.Value);
            return Api.Ok();
        }));
    }

    /// <summary>
    /// The seed keys a sheet's days by their offset from its start; from here on they are day ids.
    /// </summary>
    public static void PrepareSeed(Worker worker)
    {
        foreach (var sheet in worker.Timesheets)
        {
            sheet.Days = sheet.Days.ToDictionary(
                day => day.Key.Length < 3 ? Start(sheet).AddDays(int.Parse(day.Key, CultureInfo.InvariantCulture)).ToString("yyyyMMdd", CultureInfo.InvariantCulture) : day.Key,
                day => day.Value);
        }
    }

    public static IResult SaveDay(Store store, Worker w, string id, string dayId, TimesheetDayUpdateRequestModel request)
    {
        var sheet = Sheet(w, id);
        if (sheet == null)
        {
            return Api.NotFound("TIMESHEET_NOT_FOUND", "No such timesheet.");
        }
        if (DayOf(w, sheet, dayId) == null)
        {
            return Api.NotFound("DAY_NOT_FOUND", "The day is not in this timesheet.");
        }
        if (!Editable(sheet))
        {
            return Api.Error(400, "TIMESHEET_NOT_EDITABLE", "The timesheet is not open.");
        }
        if (request?.HoursEntries == null)
        {
            return Api.Invalid("HoursEntries is required.");
        }
        var contract = Contract(w, sheet.ContractId);
        foreach (var entry in request.HoursEntries)
        {
            var problem = Check(contract, entry);
            if (problem != null)
            {
                return Api.Invalid(problem);
            }
        }
        var total = request.HoursEntries.Sum(e => e.Hours * 60 + e.Minutes);
        var max = contract.MaxHoursPerDay == null ? 24 * 60 : contract.MaxHoursPerDay.Hours * 60 + contract.MaxHoursPerDay.Minutes;
        if (total > max)
        {
            return Api.Error(400, "MAX_HOURS_EXCEEDED", "The hours of the day exceed the maximum.");
        }
        foreach (var entry in request.HoursEntries.Where(e => string.IsNullOrEmpty(e.Id) || e.Id == "0" || e.Id == "-1"))
        {
            entry.Id = store.NewId();
        }
        sheet.Days[dayId] = new DayData { HoursEntries = request.HoursEntries, WorkingHours = request.WorkingHours };
        return Api.Ok();
    }

    /// <summary>
    /// processcopyweektimesheet: the source week's hours go day by day into the week that starts
    /// on startDate (created if missing), which is then submitted.
    /// </summary>
    public static CopyTimesheetResponse CopyWeek(Store store, Worker w, CopyTimesheetWeek request)
    {
        var source = Sheet(w, request?.TimesheetId);
        var start = Dates.ParseDay(request?.StartDate);
        if (source == null || start == null)
        {
            return new CopyTimesheetResponse { StatusCode = "404", CopyTimesheets = new() };
        }
        var contract = Contract(w, source.ContractId);
        var target = SheetAt(w, contract, start.Value) ?? NewSheet(store, w, contract, start.Value);
        var days = new List<CopyTimesheetDayResponse>();
        for (var i = 0; i < 7; i++)
        {
            var dayId = Start(target).AddDays(i).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            var ok = Editable(target);
            if (ok && source.Days.TryGetValue(Start(source).AddDays(i).ToString("yyyyMMdd", CultureInfo.InvariantCulture), out var from))
            {
                target.Days[dayId] = CopyOf(store, from);
            }
            days.Add(new CopyTimesheetDayResponse { DayId = dayId, Status = ok ? "200" : "400" });
        }
        if (Editable(target))
        {
            target.Status = "submitted";
        }
        return new CopyTimesheetResponse
        {
            StatusCode = days.All(d => d.Status == "200") ? "200" : "400",
            TimesheetId = target.TimesheetId,
            CopyTimesheets = days,
        };
    }

    /// <summary>
    /// processcopydaytimesheet: one day's hours replace those of the other days named.
    /// </summary>
    public static CopyTimesheetResponse CopyDay(Store store, Worker w, CopyTimesheetHoursRequest request)
    {
        var sheet = Sheet(w, request?.TimesheetId);
        if (sheet == null || DayOf(w, sheet, request.FromDayId) == null)
        {
            return new CopyTimesheetResponse { StatusCode = "404", TimesheetId = request?.TimesheetId, CopyTimesheets = new() };
        }
        sheet.Days.TryGetValue(request.FromDayId, out var from);
        var days = new List<CopyTimesheetDayResponse>();
        foreach (var dayId in request.ToDayIds ?? new List<string>())
        {
            var ok = Editable(sheet) && DayOf(w, sheet, dayId) != null;
            if (ok)
            {
                sheet.Days[dayId] = CopyOf(store, from ?? new DayData());
            }
            days.Add(new CopyTimesheetDayResponse { DayId = dayId, Status = ok ? "200" : "400" });
        }
        return new CopyTimesheetResponse
        {
            StatusCode = days.Count > 0 && days.All(d => d.Status == "200") ? "200" : "400",
            TimesheetId = sheet.TimesheetId,
            CopyTimesheets = days,
        };
    }

    private static DayData CopyOf(Store store, DayData day)
    {
        var copy = Api.Copy(day);
        foreach (var entry in copy.HoursEntries)
        {
            entry.Id = store.NewId();
        }
        return copy;
    }

    private static TimesheetData NewSheet(Store store, Worker w, ContractData contract, DateTime start)
    {
        var sheet = new TimesheetData
        {
            TimesheetId = store.NewId(),
            ContractId = contract.Contract.ContractId,
            StartDate = Dates.Day(start),
            Status = "pending",
        };
        w.Timesheets.Add(sheet);
        return sheet;
    }

    /// <summary>
    /// Why an entry can't be saved, or null: hours above zero, a known hour type (and project, and
    /// task where required), notes where the hour type asks for them.
    /// </summary>
    private static string Check(ContractData contract, TimesheetDayHoursEntryUpdateModel entry)
    {
        if (entry.Hours < 0 || entry.Minutes < 0 || entry.Minutes > 59 || entry.Hours * 60 + entry.Minutes == 0)
        {
            return "Each entry needs a positive time.";
        }
        var resolved = Resolve(contract, entry, true);
        if (contract.WorkTypes?.Type == "project")
        {
            if (resolved.Project == null)
            {
                return "Unknown project " + entry.ProjectId + ".";
            }
            if (resolved.Project.TaskRequired && resolved.Task == null)
            {
                return "The project needs a task.";
            }
        }
        if (resolved.HourType == null)
        {
            return "Unknown hour type " + entry.HourTypeId + ".";
        }
        if (resolved.HourType.NotesRequired && string.IsNullOrWhiteSpace(entry.Notes))
        {
            return "The hour type needs notes.";
        }
        return null;
    }

    /// <summary>
    /// An entry as sent (ids) turned into the entry the day shows (the named project, task and
    /// hour type of the contract's work types).
    /// </summary>
    private static TimesheetDayHoursEntryModel Resolve(ContractData contract, TimesheetDayHoursEntryUpdateModel entry, bool editable)
    {
        var result = new TimesheetDayHoursEntryModel
        {
            Id = entry.Id,
            Hours = entry.Hours,
            Minutes = entry.Minutes,
            Notes = entry.Notes,
            IsEditable = editable,
        };
        var items = contract.WorkTypes?.Items ?? new List<TimesheetDayWorkTypeItemModel>();
        if (contract.WorkTypes?.Type == "project")
        {
            var project = items.FirstOrDefault(i => i.Id == entry.ProjectId);
            if (project != null)
            {
                result.Project = new TimesheetDayProjectModel
                {
                    Id = project.Id,
                    Name = project.Name,
                    TaskRequired = project.TaskRequired,
                    Tasks = project.Tasks,
                    HourTypes = project.HourTypes,
                };
                result.Task = project.Tasks?.FirstOrDefault(t => t.Id == entry.TaskId);
                result.HourType = project.HourTypes?.FirstOrDefault(h => h.Id == entry.HourTypeId);
            }
        }
        else
        {
            var hourType = items.FirstOrDefault(i => i.Id == entry.HourTypeId);
            if (hourType != null)
            {
                result.HourType = new TimesheetDayHoursTypeModel
                {
                    Id = hourType.Id,
                    Name = hourType.Name,
                    NotesRequired = hourType.NotesRequired,
                    IsDefault = hourType.IsDefault,
                    FreeTime = hourType.FreeTime,
                    Holidays = hourType.Holidays,
                };
            }
        }
        return result;
    }

    private static TimesheetDetailsModel Details(Worker w, TimesheetData sheet)
    {
        var contract = Contract(w, sheet.ContractId);
        var editable = Editable(sheet);
        var start = Start(sheet);
        var days = new List<TimesheetDetailsWeekDayModel>();
        for (var date = start; date <= End(w, sheet); date = date.AddDays(1))
        {
            sheet.Days.TryGetValue(date.ToString("yyyyMMdd", CultureInfo.InvariantCulture), out var day);
            days.Add(new TimesheetDetailsWeekDayModel
            {
                Id = date.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                DayOfTheWeek = ((int)date.DayOfWeek + 6) % 7 + 1,
                Date = date,
                IsEditable = editable,
                HasContractAvailable = Covers(contract, date),
                TotalFilledHours = Total(day?.HoursEntries ?? new()),
                IsRejected = sheet.Status == "rejected",
                DisplayDate = date.ToString("dd MMM", CultureInfo.InvariantCulture),
            });
        }
        return new TimesheetDetailsModel
        {
            Title = contract.Period == Weekly
                ? "Week " + ISOWeek.GetWeekOfYear(start).ToString(CultureInfo.InvariantCulture)
                : start.ToString("MMMM yyyy", CultureInfo.InvariantCulture),
            ContractId = sheet.ContractId,
            TimesheetId = sheet.TimesheetId,
            Status = sheet.Status,
            IsEditable = editable,
            CanReopen = CanReopen(w, sheet),
            ScheduledHours = contract.ScheduledHours,
            WorkingHours = contract.WorkingHours,
            Weeks = new TimesheetDetailsWeekModel { Days = days },
            TotalFilledHours = Total(sheet.Days.Values.SelectMany(d => d.HoursEntries)),
            Documents = sheet.Documents,
        };
    }

    private static TimesheetDayModel Day(Worker w, TimesheetData sheet, DateTime date)
    {
        var contract = Contract(w, sheet.ContractId);
        var editable = Editable(sheet);
        sheet.Days.TryGetValue(date.ToString("yyyyMMdd", CultureInfo.InvariantCulture), out var day);
        var weekend = date.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday;
        return new TimesheetDayModel
        {
            Id = date.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
            WorkTypes = contract.WorkTypes,
            Date = Dates.Day(date),
            IsEditable = editable,
            HoursEntries = (day?.HoursEntries ?? new()).Select(e => Resolve(contract, e, editable)).ToList(),
            WorkingHours = day?.WorkingHours ?? Api.Copy(contract.WorkingHours),
            TotalPlannedHours = weekend ? new HoursModel() : contract.PlannedHoursPerDay,
            MaxHours = contract.MaxHoursPerDay,
        };
    }

    private static HoursModel Total(IEnumerable<TimesheetDayHoursEntryUpdateModel> entries)
    {
        var minutes = entries.Sum(e => e.Hours * 60 + e.Minutes);
        return new HoursModel { Hours = minutes / 60, Minutes = minutes % 60 };
    }

    private static bool Editable(TimesheetData sheet) => sheet.Status is "pending" or "rejected";

    private static bool CanReopen(Worker w, TimesheetData sheet)
        => sheet.Status == "submitted" && Contract(w, sheet.ContractId).Period == Weekly;

    private static ContractData Contract(Worker w, string id) => w.Contracts.FirstOrDefault(k => k.Contract.ContractId == id);

    private static TimesheetData Sheet(Worker w, string id) => w.Timesheets.FirstOrDefault(t => t.TimesheetId == id);

    private static TimesheetData SheetAt(Worker w, ContractData contract, DateTime date)
        => w.Timesheets.FirstOrDefault(t => t.ContractId == contract.Contract.ContractId && Start(t) <= date && date <= End(w, t));

    private static DateTime Start(TimesheetData sheet) => Dates.ParseDay(sheet.StartDate).Value;

    private static DateTime End(Worker w, TimesheetData sheet)
    {
        var start = Start(sheet);
        return Contract(w, sheet.ContractId).Period == Weekly ? start.AddDays(6) : new DateTime(start.Year, start.Month, 1).AddMonths(1).AddDays(-1);
    }

    private static DateTime? DayOf(Worker w, TimesheetData sheet, string dayId)
    {
        var date = DateTime.TryParseExact(dayId, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;
        return date != null && Start(sheet) <= date && date <= End(w, sheet) ? date : null;
    }

    private static bool Covers(ContractData contract, DateTime date)
    {
        var from = Dates.ParseDay(contract.Contract.StartDate);
        var to = Dates.ParseDay(contract.Contract.EndDate);
        return (from == null || from <= date) && (to == null || date <= to);
    }
}
