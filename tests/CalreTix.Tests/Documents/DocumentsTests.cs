/*
 * Each test signs in through Dashboard for a country and then drives the app only through the
 * screen. It runs commands by name, taps commands with an item, sets properties by path and polls
 * with Until until the view model on screen reaches an expected state, and only then asserts.
 * Files the phone picks are written into the folder Dashboard returns, and downloads are looked
 * for under its Downloads subfolder. Names flattens the grouped document lists, so assertions can
 * check membership across all document types.
 */
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.DocumentManagement;
using CalreTix.Core.ViewModels.Faq;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.Referrals;
using CalreTix.Tests.Start;
using static CalreTix.Tests.Start.StartTests;

namespace CalreTix.Tests.Documents;

/// <summary>
/// The documents screens, and the FAQ, feedback and referrals of the menus, used as a signed-in
/// worker taps through them on the phone.
/// </summary>
[Collection(nameof(PhoneCollection))]
public class DocumentsTests(ApiServer api)
{
    [Fact]
    public async Task The_documents_of_a_category_are_searched_by_name_and_downloaded_to_the_phone()
    {
        var (_, folder, screen) = await Dashboard("ES");
        screen.Run("NavigateToDocumentCommand", null);
        // Waiting for both categories and for IsBusy to be false keeps the Single below from
        // running on a half-loaded list, where the "hdnDMSOffice" entry could be missing and
        // Single would throw.
        await Until(() => screen.ViewModel is DocumentCategoryViewModel { DocumentCategoryList.Count: 2, IsBusy: false });
        var categories = (DocumentCategoryViewModel)screen.ViewModel;
        screen.Tap(categories.SelectedDocumentCommand, categories.DocumentCategoryList.Single(category => category.Item.DocumentCategory == "hdnDMSOffice"));
        await Until(() => screen.ViewModel is DocumentTypeViewModel { HasRow: true, IsBusy: false });
        var documents = (DocumentTypeViewModel)screen.ViewModel;

        // A name that matches no document must empty the grouped list, so HasRow turns false; the
        // wait ends only then.
        screen.Set(nameof(documents.SearchDocName), "lucía");
        await Until(() => !documents.HasRow);
        Assert.False(documents.HasRow);
        // The second search must leave exactly one document across all types; Assert.Single fails
        // on zero or several.
        screen.Set(nameof(documents.SearchDocName), "CONTRATO");
        await Until(() => documents.HasRow);
        var contract = Assert.Single(documents.DocumentTypeList.SelectMany(type => type.Item.DocumentLists));
        // The download is expected at Downloads/<DocumentName> under the phone folder, and the
        // test polls until that file exists.
        screen.Tap(documents.DownloadDocument, contract);
        var download = Path.Combine(folder, "Downloads", contract.DocumentName);
        await Until(() => File.Exists(download));
        // A file that exists could still be empty, so its bytes are checked as well.
        Assert.NotEmpty(await File.ReadAllBytesAsync(download));
    }

    [Fact]
    public async Task A_picked_file_and_a_photo_are_uploaded_and_a_deleted_one_leaves_the_list_after_its_toast()
    {
        // For US the documents command leads straight to the document types, with no category
        // screen as in the ES test.
        var (_, folder, screen) = await Dashboard("US");
        var file = Path.Combine(folder, "Certificate forklift.pdf");
        // A name with a space is used so the assertion after the loop can check that the upload
        // keeps the picked name unchanged.
        await File.WriteAllTextAsync(file, "%PDF-1.4\n%%EOF\n");
        var photo = Path.Combine(folder, "camera.png");
        // Only the extension of this file matters later: the name the app gives the photo is
        // checked just for ending in ".png".
        await File.WriteAllBytesAsync(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
        screen.Run("NavigateToDocumentCommand", null);
        await Until(() => screen.ViewModel is DocumentTypeViewModel { HasRow: true, IsBusy: false });
        screen.Run(nameof(DocumentTypeViewModel.NavigateToUploadCommand), null);
        await Until(() => screen.ViewModel is UploadDocumentViewModel { DocumentTypeList.Count: 2 });
        var upload = (UploadDocumentViewModel)screen.ViewModel;

        var uploaded = new List<string>();
        // Each tuple holds the index into DocumentTypeList, the file to queue for the picker and
        // the name of the upload block's command. The PDF goes under type 1 first, then the photo
        // under type 0.
        foreach (var (type, picked, tap) in new[] { (1, file, "SelectFile_TappedCommand"), (0, photo, "TakePhotoButton_TappedCommand") })
        {
            screen.Tap(upload.SelectedDocTypeCommand, upload.DocumentTypeList[type]);
            // The file is queued before the tap, so the pick that the command makes finds it.
            CalreTix.Stubs.Host.Device.PickedFiles.Enqueue(picked);
            screen.Run($"{nameof(upload.MivarexUploadBlockVm)}.{tap}", null);
            // DocumentData.FileName is read only after validation succeeds; reading it earlier
            // could give the previous file's name or none.
            await Until(() => upload.IsValidationSuccess);
            uploaded.Add(upload.DocumentData.FileName);
            screen.Run(nameof(upload.UploadCommand), null);
            await Until(() => screen.ViewModel is DialogViewModel);
            screen.Run(nameof(DialogViewModel.CloseBtnCommand), null);
            // The pass ends only when the upload screen is back with IsUploadMore true and
            // IsValidationSuccess false. Without this wait, the second pass could see the first
            // file's validation still true and record a stale name.
            await Until(() => screen.ViewModel is UploadDocumentViewModel { IsUploadMore: true, IsValidationSuccess: false });
        }
        screen.Back();
        // Names is recomputed for each uploaded name, so the wait ends only once the refreshed
        // list holds both uploads.
        await Until(() => screen.ViewModel is DocumentTypeViewModel { IsBusy: false } list && uploaded.All(Names(list).Contains));
        var documents = (DocumentTypeViewModel)screen.ViewModel;
        Assert.Equal("Certificate forklift.pdf", uploaded[0]);
        Assert.EndsWith(".png", uploaded[1]);
        Assert.Subset(Names(documents).ToHashSet(), uploaded.ToHashSet());
        await screen.SettleAsync();

        // The PDF is found by name across all types; Single throws if it appears zero times or
        // twice.
        screen.Tap(documents.DeleteDocumentCommand, documents.DocumentTypeList.SelectMany(type => type.Item.DocumentLists).Single(document => document.DocumentName == "Certificate forklift.pdf"));
        await Until(() => screen.ViewModel is DialogViewModel);
        // On this dialog SubmitMoreCommand confirms the delete; the toast follows before the list
        // returns.
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);
        await Until(() => screen.ViewModel is ToastPopupViewModel);
        // After the toast, the list must be refreshed, without the PDF and still with the photo.
        await Until(() => screen.ViewModel is DocumentTypeViewModel { IsRefreshed: true, IsBusy: false } list && !Names(list).Contains(uploaded[0]) && Names(list).Contains(uploaded[1]));
        // documents was captured before the delete, so these assertions hold only if the refreshed
        // list belongs to that same view model instance.
        Assert.Contains(uploaded[1], Names(documents));
        Assert.DoesNotContain(uploaded[0], Names(documents));
    }

    [Fact]
    public async Task The_faq_opens_from_the_account_menu_down_to_an_answer()
    {
        var (_, _, screen) = await Dashboard("US");
        screen.Run("GotoSelmeTecCommand", null);
        await Until(() => screen.ViewModel is SelmeTecViewModel { FeaturesList.Count: > 0 });
        var menu = (SelmeTecViewModel)screen.ViewModel;
        // The FAQ entry is chosen by MenuType; Single fails if the menu has none or several.
        screen.Tap(menu.SelectedFeatureCommand, menu.FeaturesList.Single(feature => feature.MenuType == CalreTix.Core.MenuType.FAQ));
        await Until(() => screen.ViewModel is FaqViewModel { FaqCategoryItems.Count: > 0, IsBusy: false });

        screen.Run(nameof(FaqViewModel.SelectedCategoryCommand), "@FaqCategoryItems[0]");
        await Until(() => screen.ViewModel is FaqCategoryViewModel { Questions.Count: > 0 });
        // The first question is captured before it is opened, so its Answer can be compared with
        // the one on the detail screen.
        var question = ((FaqCategoryViewModel)screen.ViewModel).Questions[0];
        screen.Run(nameof(FaqCategoryViewModel.SelectedQuestionCommand), "@Questions[0]");
        await Until(() => screen.ViewModel is FaqCategoryDetailViewModel);
        Assert.Equal(question.Answer, ((FaqCategoryDetailViewModel)screen.ViewModel).Answer);
    }

    [Fact]
    public async Task Feedback_is_sent_on_a_topic_submit_more_clears_the_form_and_the_screen_closes_after_the_thanks()
    {
        var (_, _, screen) = await Dashboard("US");
        screen.Run("GotoSelmeTecCommand", null);
        await Until(() => screen.ViewModel is SelmeTecViewModel);
        screen.Run(nameof(SelmeTecViewModel.NavigateToFeedbackCommand), null);
        await Until(() => screen.ViewModel is FeedbackViewModel { FeedbackTopics.Count: > 0, IsBusy: false });
        var feedback = (FeedbackViewModel)screen.ViewModel;
        // Every topic must be a non-empty string.
        Assert.All(feedback.FeedbackTopics, topic => Assert.NotEqual(string.Empty, topic));
        // A description typed before a topic is chosen stays.
        screen.Set(nameof(feedback.FeedbackDescription), "Searching by postal code is slow.");
        Assert.Equal("Searching by postal code is slow.", feedback.FeedbackDescription);

        screen.Run(nameof(feedback.SelectedTopicCommand), "@FeedbackTopics[0]");
        screen.Set(nameof(feedback.FeedbackDescription), "Searching by postal code is slow.");
        screen.Run(nameof(feedback.SubmitCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        // A successful submit shows a dialog whose header is exactly "Success".
        Assert.Equal("Success", ((DialogViewModel)screen.ViewModel).HeaderDetails);
        screen.Run(nameof(DialogViewModel.SubmitMoreCommand), null);
        // SubmitMore must return to the same feedback instance with the topic cleared; the wait
        // checks the reference, not only the type.
        await Until(() => screen.ViewModel == feedback && feedback.SelectedFeedbackTopic is null);
        // Both fields are reset: the topic to null and the description to an empty string rather
        // than null.
        Assert.Equal((null, string.Empty), (feedback.SelectedFeedbackTopic, feedback.FeedbackDescription));

        screen.Run(nameof(feedback.SelectedTopicCommand), "@FeedbackTopics[1]");
        screen.Set(nameof(feedback.FeedbackDescription), "The map loads well.");
        screen.Run(nameof(feedback.SubmitCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        // Closing the dialog after the second submit leaves the feedback screen and returns to the
        // account menu.
        screen.Run(nameof(DialogViewModel.CloseBtnCommand), null);
        await Until(() => screen.ViewModel is SelmeTecViewModel);
        Assert.IsType<SelmeTecViewModel>(screen.ViewModel);
    }

    [Fact]
    public async Task A_referred_friend_shows_in_the_referrals_on_return_from_the_form()
    {
        var (_, _, screen) = await Dashboard("US");
        screen.Run("NavigateToReferralsCommand", null);
        await Until(() => screen.ViewModel is ReferralHomeViewViewModel { Referrals.Count: > 0, IsBusy: false });
        screen.Run(nameof(ReferralHomeViewViewModel.NavigateToReferralsFormCommand), null);
        // The wait is on ContactPickerBlockVM because the first name is typed through that block.
        await Until(() => screen.ViewModel is ReferralFormViewViewModel { ContactPickerBlockVM: not null });

        // The first name sits inside the contact picker block, while the last name and email have
        // blocks of their own on the form.
        screen.Set("ContactPickerBlockVM.MivarexTextboxBlockModelFirstName.Text", "Noor");
        screen.Set("LastNameBlockVM.Text", "Haddad");
        screen.Set("EmailBlockVM.Text", "noor.haddad@example.com");
        screen.Run(nameof(ReferralFormViewViewModel.SubmitCommand), null);
        await Until(() => screen.ViewModel is DialogViewModel);
        screen.Run(nameof(DialogViewModel.CloseBtnCommand), null);
        // The wait reads ReferralsList, while the assertion reads Referrals. Both must show the
        // new email once the home screen is back and no longer busy.
        await Until(() => screen.ViewModel is ReferralHomeViewViewModel { IsBusy: false } home && home.ReferralsList.Any(referral => referral.Email == "noor.haddad@example.com"));
        await screen.SettleAsync();
        Assert.Contains(((ReferralHomeViewViewModel)screen.ViewModel).Referrals, referral => referral.Email == "noor.haddad@example.com");
    }

    /// <summary>
    /// Lists each document name in DocumentTypeList order, type by type, keeping duplicates.
    /// </summary>
    private static List<string> Names(DocumentTypeViewModel documents)
        => documents.DocumentTypeList.SelectMany(type => type.Item.DocumentLists).Select(document => document.DocumentName).ToList();
}
