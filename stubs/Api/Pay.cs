using System.Globalization;
using CalreTix.BusinessLogic.Models.Payslips.AdvancePayments;
using CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview;

namespace CalreTix.Stubs.Api;

/// <summary>
/// payslips/v3: payslips (with their details and a PDF), salary slips, holidays, advance
/// payments and reservations of the signed-in worker.
/// </summary>
public static class Pay
{
    /// <summary>
    /// RequestStatus of an advance payment: 1 approved, 2 pending, 3 rejected.
    /// </summary>
    private const int Pending = 2;

    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("payslips/v3/payslips/AssociateType", (HttpContext c) => store.Signed(c, w =>
            Api.Json(w.Payslips ?? new PayslipsOverviewModel { TimePeriod = new List<PayslipMonthModel>(), PayslipType = 0 })));

        app.MapGet("payslips/v3/payslips/{id}", (HttpContext c, string id) => store.Signed(c, w =>
            w.PayslipDetails.TryGetValue(id, out var details) ? Api.Json(details) : Api.NotFound("PAYSLIP_NOT_FOUND", "No such payslip.")));

        // Every payslip id this stub knows gets the same fixed PDF, store.PayslipPdf, with only
        // the file name taken from the id, so downloads of different payslips give identical bytes
        // here.
        app.MapGet("payslips/v3/payslips/{id}/download", (HttpContext c, string id) => store.Signed(c, w =>
            HasPayslip(w, id) ? Results.File(store.PayslipPdf, "application/pdf", id + ".pdf") : Api.NotFound("PAYSLIP_NOT_FOUND", "No such payslip.")));

        app.MapGet("payslips/v3/salarylist", (HttpContext c) => store.Signed(c, w => Api.Json(w.SalarySlips)));

        app.MapGet("payslips/v3/salarydetails", (HttpContext c) => store.Signed(c, w =>
        {
            var id = Api.Query(c, "Id") ?? string.Empty;
            var known = w.SalarySlips.SelectMany(s => s.Contract ?? new()).Any(k => k.Id == id
                && string.Equals(k.Paysliptemplate, Api.Query(c, "SalarySystem"), StringComparison.OrdinalIgnoreCase));
            return known && w.SalaryDetails.TryGetValue(id, out var details)
                ? Results.Text(details.ToString(), "application/json")
                : Api.NotFound("SALARYSLIP_NOT_FOUND", "No such salary slip.");
        }));

        app.MapGet("payslips/v3/holidaydetails", (HttpContext c) => store.Signed(c, w =>
            w.Holidays != null ? Api.Json(w.Holidays) : Api.NotFound("HOLIDAYS_NOT_FOUND", "No holiday details.")));

        app.MapGet("payslips/v3/GetReservations", (HttpContext c) => store.Signed(c, w =>
            w.Reservations != null ? Api.Json(w.Reservations) : Api.NotFound("RESERVATIONS_NOT_FOUND", "No reservations.")));

        app.MapGet("payslips/v3/GetAdvancePayments", (HttpContext c) => store.Signed(c, w =>
            w.AdvancePayments != null ? Api.Json(ByYear(w.AdvancePayments)) : Api.NotFound("ADVANCE_PAYMENTS_NOT_FOUND", "No advance payments.")));

        app.MapPost("payslips/v3/CreateAdvancePayment", async (HttpContext c) =>
        {
            var request = await Api.Body<AdvancePaymentRequestModel>(c);
            return store.Signed(c, w =>
            {
                if (w.AdvancePayments == null)
                {
                    return Api.NotFound("ADVANCE_PAYMENTS_NOT_FOUND", "No advance payments.");
                }
                var text = request?.AdvancePaymentAmount?.Replace(',', '.');
                if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var amount) || amount <= 0)
                {
                    return Api.Invalid("amount must be a number above zero.");
                }
                if (amount > w.AdvancePayments.MaximumRequestAmount)
                {
                    return Api.Error(400, "AMOUNT_EXCEEDED", "The amount is above the maximum.");
                }
                var requests = w.AdvancePayments.Year.SelectMany(y => y.Month).SelectMany(m => m.Requests);
                if (requests.Any(r => r.RequestStatus == Pending))
                {
                    return Api.Error(400, "REQUEST_PENDING", "A request is still pending.");
                }
                var now = DateTime.Now;
                var year = w.AdvancePayments.Year.FirstOrDefault(y => y.Year == now.Year);
                if (year == null)
                {
                    year = new YearList { Year = now.Year, Month = new List<MonthList>() };
                    w.AdvancePayments.Year.Insert(0, year);
                }
                var month = year.Month.FirstOrDefault(m => m.MonthNo == now.Month);
                if (month == null)
                {
                    month = new MonthList { MonthNo = now.Month, Requests = new List<Request>() };
                    year.Month.Insert(0, month);
                }
                var created = new Request
                {
                    RequestId = int.Parse(store.NewId(), CultureInfo.InvariantCulture),
                    RequestDate = now,
                    RequestStatus = Pending,
                    AdvancePaymentAmount = amount,
                    Currency = "EUR",
                };
                month.Requests.Add(created);
                return Api.Json(new AdvancePaymentResponseModel
                {
                    RequestId = created.RequestId,
                    Status = created.RequestStatus,
                    RequestDate = now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                    AdvancePaymentAmount = amount,
                });
            });
        });

        app.MapDelete("payslips/v3/DeleteAdvancePayment", async (HttpContext c) =>
        {
            var request = await Api.Body<DeleteAdvancePaymentRequestModel>(c);
            return store.Signed(c, w =>
            {
                var year = w.AdvancePayments?.Year.FirstOrDefault(y => y.Month.Any(m => m.Requests.Any(r => r.RequestId == request?.RequestId)));
                var month = year?.Month.First(m => m.Requests.Any(r => r.RequestId == request.RequestId));
                var found = month?.Requests.First(r => r.RequestId == request.RequestId);
                if (found == null)
                {
                    return Api.NotFound("REQUEST_NOT_FOUND", "No such request.");
                }
                if (found.RequestStatus != Pending)
                {
                    return Api.Error(400, "REQUEST_NOT_PENDING", "Only a pending request can be cancelled.");
                }
                month.Requests.Remove(found);
                // A month or year without requests is not listed.
                if (month.Requests.Count == 0)
                {
                    year.Month.Remove(month);
                }
                if (year.Month.Count == 0)
                {
                    w.AdvancePayments.Year.Remove(year);
                }
                return Api.Json(new DeletePaymentResponseModel { StatusCode = 200, Type = "SUCCESS", Message = "The request was cancelled." });
            });
        });
    }

    /// <summary>
    /// The requests listed with one entry per year, newest first as stored (the seed's months are
    /// relative to today, so two of its entries can fall in the same year).
    /// </summary>
    private static AdvancePaymentListModel ByYear(AdvancePaymentListModel list) => new()
    {
        MaximumRequestAmount = list.MaximumRequestAmount,
        Year = list.Year.GroupBy(y => y.Year).Select(g => new YearList { Year = g.Key, Month = g.SelectMany(y => y.Month).ToList() }).ToList(),
    };

    private static bool HasPayslip(Worker w, string id)
        => w.Payslips?.TimePeriod?.SelectMany(m => m.Payslips ?? new List<PayslipOverviewModel>()).Any(p => p.PayslipId == id) == true;
}
