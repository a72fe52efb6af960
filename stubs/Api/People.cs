using System.Globalization;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Feedback;
using CalreTix.BusinessLogic.Models.Notifications;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.Referrals;
using Newtonsoft.Json;

namespace CalreTix.Stubs.Api;

/// <summary>
/// profile/v4, feedback/v3 and azurepush: the worker's profile and account, places, consents,
/// referrals, feedback and notification messages.
/// </summary>
public static class People
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPut("profile/v4/putProfile", async (HttpContext c) =>
        {
            var request = await Api.Body<PutProfileRequestModel>(c);
            return store.Signed(c, w =>
            {
                if (w.Deleted || w.Profile == null)
                {
                    return Api.NotFound("PROFILE_ID_NOT_LINKED", "No profile is linked to this account.");
                }
                if (request?.IsNameUpdate == true)
                {
                    w.Profile.FirstName = w.Identity.GivenName;
                    w.Profile.LastName = w.Identity.FamilyName;
                }
                return Api.Json(w.Profile);
            });
        });

        app.MapPut("profile/v4/profile", async (HttpContext c) =>
        {
            var request = await Api.Body<ProfileUpdateRequestModel>(c);
            return store.Signed(c, w =>
            {
                if (w.Deleted || w.Profile == null)
                {
                    return Api.NotFound("PROFILE_ID_NOT_LINKED", "No profile is linked to this account.");
                }
                var address = request?.Address;
                if (address == null || string.IsNullOrWhiteSpace(address.Address1))
                {
                    return Api.Invalid("address1 is required.");
                }
                var country = store.Geography.Countries.FirstOrDefault(k => k.Id == address.Country?.Id);
                var province = store.Geography.Provinces.FirstOrDefault(k => k.Id == address.Province?.Id);
                var city = store.Geography.Cities.FirstOrDefault(k => k.Id == address.City?.Id);
                if ((address.Country?.Id != null && country == null) || (address.Province?.Id != null && province == null) || (address.City?.Id != null && city == null))
                {
                    return Api.Invalid("Unknown country, province or city.");
                }
                w.Profile.Address = new ProfileAddressModel
                {
                    Address1 = address.Address1,
                    Address2 = address.Address2,
                    ZipCode = address.ZipCode,
                    Country = country,
                    Province = province,
                    City = city,
                };
                return Api.Ok();
            });
        });

        app.MapDelete("profile/v4/profile", (HttpContext c) => store.Signed(c, w =>
        {
            if (w.Deleted)
            {
                return Api.NotFound("PROFILE_ID_NOT_LINKED", "No profile is linked to this account.");
            }
            w.Deleted = true;
            return Api.Json(new DeleteProfileResponseModel
            {
                Id = w.Identity.BullhornId,
                EmailId = w.Identity.Emails?.FirstOrDefault(),
                ObjectId = w.Identity.Oid,
                Status = "success",
            });
        }));

        app.MapPost("profile/v4/register", async (HttpContext c) =>
        {
            var values = await Api.Body<Dictionary<string, string>>(c) ?? new Dictionary<string, string>();
            return store.Signed(c, w =>
            {
                if (w.Deleted)
                {
                    var seed = JsonConvert.DeserializeObject<Worker>(w.Seed);
                    w.Profile = seed.Profile;
                    w.CandidateDetails = seed.CandidateDetails;
                    w.Deleted = false;
                }
                foreach (var value in values)
                {
                    w.Registration[value.Key] = value.Value;
                }
                if (w.CandidateDetails != null)
                {
                    w.CandidateDetails.IsInfoPopupRequired = false;
                    if (values.TryGetValue("zipcode", out var zipcode))
                    {
                        w.CandidateDetails.Zipcode = zipcode;
                    }
                }
                return Api.Json(new RegisterCandidateResponse { BullhornId = w.Identity.BullhornId, Status = "Success" });
            });
        });

        app.MapPost("profile/v4/logout", (HttpContext c) => store.Signed(c, w => Api.Ok()));

        app.MapPost("profile/v4/azure-link", async (HttpContext c) =>
        {
            var request = await Api.Body<NationalIdModel>(c);
            return store.Signed(c, w =>
            {
                if (string.IsNullOrWhiteSpace(request?.Dni))
                {
                    return Api.Invalid("Dni is required.");
                }
                if (w.Identity.Country == "ES" && !Validation.DniValidation(request.Dni))
                {
                    return Api.Invalid("The national id is not valid.");
                }
                if (w.Profile != null)
                {
                    w.Profile.NationalIdentityCard = request.Dni;
                }
                return Api.Ok();
            });
        });

        app.MapGet("profile/v4/countries", (HttpContext c) => store.Signed(c, w => Api.Json(store.Geography.Countries)));
        app.MapGet("profile/v4/provinces", (HttpContext c) => store.Signed(c, w =>
            Api.Json(store.Geography.Provinces.Where(p => p.CountryId == Api.Query(c, "countryId")).ToList())));
        app.MapGet("profile/v4/cities", (HttpContext c) => store.Signed(c, w =>
            Api.Json(store.Geography.Cities.Where(k => k.ProvinceId == Api.Query(c, "provinceId")).ToList())));

        app.MapGet("profile/v4/candidateconsent", (HttpContext c) => store.Signed(c, w => Api.Json(w.Consents)));

        app.MapGet("profile/v4/candidatedetails", (HttpContext c) => store.Signed(c, w =>
            w.CandidateDetails != null && !w.Deleted ? Api.Json(w.CandidateDetails) : Api.NotFound("CANDIDATE_NOT_FOUND", "No candidate for this account.")));

        app.MapGet("profile/v4/getreferrals", (HttpContext c) => store.Signed(c, w => Api.Json(w.Referrals)));

        app.MapPost("profile/v4/postrefferals", async (HttpContext c) =>
        {
            var request = await Api.Body<ReferralRequestModel>(c);
            return store.Signed(c, w =>
            {
                if (string.IsNullOrWhiteSpace(request?.Firstname) || string.IsNullOrWhiteSpace(request.Email))
                {
                    return Api.Invalid("firstname and email are required.");
                }
                if (w.Referrals.Any(r => string.Equals(r.Email, request.Email, StringComparison.OrdinalIgnoreCase)))
                {
                    return Api.Error(409, "USER_FOUND", "This person was referred already.");
                }
                w.Referrals.Add(new ReferralModel
                {
                    Firstname = request.Firstname,
                    Lastname = request.Lastname,
                    Email = request.Email,
                    Mobile = request.Mobile,
                    ReferredDate = DateTime.Today.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture),
                    Status = "Referred",
                });
                return Api.Ok();
            });
        });

        app.MapGet("feedback/v3/feedbacktopic", (HttpContext c) => store.Open(c, w =>
            store.Country(Store.CountryOf(c, w))?.FeedbackTopics is { } topics ? Api.Json(topics) : Api.NotFound("TOPICS_NOT_FOUND", "No feedback topics for this country.")));

        app.MapPost("feedback/v3/SubmitFeedback", async (HttpContext c) =>
        {
            var request = await Api.Body<FeedbackRequest>(c);
            return store.Open(c, w =>
            {
                // The app sends the topic as the user read it (its label in the app's language).
                if (string.IsNullOrWhiteSpace(request?.FeedbackDescription) || string.IsNullOrWhiteSpace(request.FeedbackTopics))
                {
                    return Api.Invalid("A topic and a description are required.");
                }
                w?.Feedback.Add(request);
                return Api.Json(new FeedbackResponse { InlineMessage = "Thank you for your feedback." });
            });
        });

        app.MapPost("azurepush/GetNotificationMessages", async (HttpContext c) =>
        {
            var request = await Api.Body<NotificaitonRequest>(c);
            return store.Open(c, w =>
            {
                w ??= store.Workers.Values.FirstOrDefault(k => k.Identity.Emails?.Contains(request?.EmailAddress, StringComparer.OrdinalIgnoreCase) == true);
                // A message comes to an installation once: the app keeps it, read or deleted, on
                // the phone.
                var messages = w?.Notifications.Where(n => w.Delivered.Add((request?.InstallationId ?? string.Empty, n.NotificationId))).ToList();
                return Api.Json(new NotificationMessageList { NotificationMessages = messages ?? new List<GetNotificationMessage>() });
            });
        });
    }
}
