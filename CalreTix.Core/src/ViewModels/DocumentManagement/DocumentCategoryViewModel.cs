/*
 * Loads the document categories for the current user type, device language and app version,
 * collapses them into one bindable item per category, and shows them sorted. Prepare stores a
 * country code, which chooses the header text and is passed on to the document type page.
 * Initialize registers for a DocumentTypeParameterModel message, refills the list, and when
 * exactly one category comes back it goes straight on to DocumentTypeViewModel. If that page sends
 * a message flagged as the only category, this page closes itself and unregisters. Tapping a
 * category opens its document types and logs an analytics event.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.Services;
using Microsoft.Maui.Controls;
using C = Microsoft.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;
using CalreTix.Core.Models.Bindable;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CommunityToolkit.Mvvm.Messaging;
#endregion

namespace CalreTix.Core.ViewModels.DocumentManagement
{
    public class DocumentCategoryViewModel : BaseViewModel<string>
    {
        #region Private members

        /// <summary>
        /// The collection is created once and refilled in place, so the view stays bound to the
        /// same DocumentCategoryList instance across reloads.
        /// </summary>
        private readonly ObservableCollection<DocumentCatgoryItemBindableModel> _documentCategoryList = new ObservableCollection<DocumentCatgoryItemBindableModel>();
        private readonly IColors _colors;
        private readonly IDocumentService _documentService;
        private readonly IUserProfileService _userProfileService;
        /// <summary>
        /// Set by Prepare, read by Header and copied into every DocumentTypeParameterModel this
        /// page sends.
        /// </summary>
        private string _countryCode;
        private bool _isRefreshed = false;
        private Command<DocumentCatgoryItemBindableModel> _selectedDocumentCategoryCommand;
        private Command _navigateToManpowerSiteCommand;
        #endregion

        #region Public Properties

        public ObservableCollection<DocumentCatgoryItemBindableModel> DocumentCategoryList => _documentCategoryList;

        public bool IsRefreshed
        {
            get
            {
                return _isRefreshed;
            }
            set
            {
                SetProperty(ref _isRefreshed, value, nameof(IsRefreshed));
            }
        }

        public string Header
        {
            get
            {
                // Exactly "NL" selects DocumentHeaderNl, and any other value, null included,
                // selects DocumentTitle. The value is computed on each read, so ViewAppearing
                // raises its change to refresh the view.
                return _countryCode == "NL" ? LocalizationService.GetLocalizedString("DocumentHeaderNl") : LocalizationService.GetLocalizedString("DocumentTitle");
            }
        }

        public Command<DocumentCatgoryItemBindableModel> SelectedDocumentCommand
        {
            get
            {
                return _selectedDocumentCategoryCommand ??
                    (_selectedDocumentCategoryCommand = new Command<DocumentCatgoryItemBindableModel>(ShowSelectedDocumentCategoryDetails));
            }
        }

        public Command NavigateToManpowerSiteCommand
        {
            get
            {
                return _navigateToManpowerSiteCommand
                    ?? (_navigateToManpowerSiteCommand = new Command(() => { }));
            }
        }

        #endregion

        #region Constructor

        public DocumentCategoryViewModel(IColors colors, IDocumentService service, IUserProfileService userProfileService,
            IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            Logger.Log("Enter", ".ctor");
            _colors = colors;
            _documentService = service;
            _userProfileService = userProfileService;
            ModuleName = "Documents";
            Logger.Log("Exit", ".ctor");
        }

        #endregion

        #region Base Methods

        /// <summary>
        /// A reload reruns all of Initialize: it registers for the message again, fetches again and
        /// refills the list.
        /// </summary>
        protected override async Task ReloadAsync()
        {
            Logger.Log("Enter", "ReloadAsync");
            await Initialize();
            Logger.Log("Exit", "ReloadAsync");
        }

        public override async Task Initialize()
        {
            Logger.Log("Enter", "Initialize");
            await base.Initialize();
            try
            {
                // The registration is made before loading, so the message from
                // DocumentTypeViewModel is received even when the single-category case navigates
                // away at once. WeakReferenceMessenger throws if this recipient is already
                // registered for this message type, which can happen on a repeated Initialize;
                // that error is logged and loading continues.
                WeakReferenceMessenger.Default.Register<DocumentTypeParameterModel>(this, ProcessBackNavigation);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            IsBusy = true;
            try
            {
                // The device language is upper-cased before it is sent, together with the user
                // type and app version, to fetch the categories.
                var deviceLanguage = await EssentialLocalService.GetDeviceLanguage();
                List<DocumentCategoryDetails> documentCategories = await _documentService.GetDocumentCategory(_userProfileService.UserProfile.UserType, deviceLanguage.ToUpper(), AppVersion);
                var filteredList = await PrepareDataSource(documentCategories);
                // The list is cleared only after the fetch and preparation have succeeded, so a
                // failure keeps the previously shown items.
                DocumentCategoryList.Clear();
                foreach (var filter in filteredList)
                {
                    DocumentCategoryList.Add(filter);
                }
                await RaisePropertyChanged("DocumentCategoryList");

                // With one category there is nothing to choose. The parameter carries
                // IsOnlyOneCategory true, so ProcessBackNavigation closes this page when the user
                // comes back.
                if (DocumentCategoryList.Count == 1)
                {
                    IsBusy = false;
                    var docTypeParameter = new DocumentTypeParameterModel
                    {
                        DocumentCatgoryItemBindableModel = DocumentCategoryList[0],
                        IsOnlyOneCategory = true,
                        CountryCode = this._countryCode
                    };
                    await NavigationService.Navigate<DocumentTypeViewModel, DocumentTypeParameterModel>(docTypeParameter);
                }
            }
            catch (Exception e)
            {
                // When the base handler deals with a token-required error, the method returns
                // without showing the error view.
                if (await HandleTokenRequiredException(e))
                {
                    return;
                }
                ShowErrorView(e);
            }
            finally
            {
                Logger.Log("Exit", "Initialize");
            }
            IsBusy = false;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            RaisePropertyChanged("LoadingMessage");
            RaisePropertyChanged("Header");
        }

        #endregion
        /// <summary>
        /// Opens the document type page with IsOnlyOneCategory false, so the message sent back from
        /// there only unregisters this page. Analytics are logged only when both the localized
        /// category and the localized type are non-null.
        /// </summary>
        private void ShowSelectedDocumentCategoryDetails(DocumentCatgoryItemBindableModel selectedFeature)
        {
            Logger.Log("Enter", "ShowSelectedDocumentCategoryDetails");
            var docTypeParameter = new DocumentTypeParameterModel
            {
                DocumentCatgoryItemBindableModel = selectedFeature,
                IsOnlyOneCategory = false,
                CountryCode = this._countryCode
            };

            NavigationService.Navigate<DocumentTypeViewModel, DocumentTypeParameterModel>(docTypeParameter);
            if (selectedFeature.DocumentCategory != null && selectedFeature.DocumentType != null)
            {
                LogAnalytics(selectedFeature.DocumentCategory, selectedFeature.DocumentCategory);
            }

            Logger.Log("Exit", "ShowSelectedDocumentCategoryDetails");
        }

        /// <summary>
        /// Chooses the event name by comparing the localized category with the localized
        /// hdnDMSProfile, hdnDMSOffice and DMSCertificates strings. A category that matches none of
        /// them keeps the initial event name. Any exception is logged, so analytics never
        /// interrupts the navigation.
        /// </summary>
        private void LogAnalytics(string documentCategory, string documentType)
        {
            try
            {
                var data = new Dictionary<string, object>();
                var eventName = "";
                if (documentCategory.Equals(LocalizationService.GetLocalizedString("hdnDMSProfile")))
                {
                    eventName = "documents_profile_list_view";
                }
                else if (documentCategory.Equals(LocalizationService.GetLocalizedString("hdnDMSOffice")))
                {
                    eventName = "documents_office_list_view";
                }
                else if (documentCategory.Equals(LocalizationService.GetLocalizedString("DMSCertificates")))
                {
                    eventName = "documents_certificates_list_view";
                }
                data.Add("document_type", documentType);
                Analytics.LogAnalytics(eventName, data);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Groups the records by their raw category and uses the first record of each group as its
        /// representative. That record's fields are localized, and all records of the category are
        /// attached. For example, records A/x, B/y and A/z give two items: A, holding A/x and the
        /// list [A/x, A/z], and B. Icons rotate by grouping order, giving mpo_doc, onboarding_doc,
        /// profile_doc, then mpo_doc again for a fourth group. The final sort by localized category
        /// name happens after the icons are assigned.
        /// </summary>
        private async Task<IEnumerable<DocumentCatgoryItemBindableModel>> PrepareDataSource(List<DocumentCategoryDetails> currentContracts)
        {
            Logger.Log("Enter", "PrepareDataSource");
            var documentCatgoryList = new List<DocumentCatgoryItemBindableModel>();
            var count = 0;

            foreach (var item in currentContracts.GroupBy(test => test.DocumentCategory)
                                    .Select(grp => grp.First()).ToList())
            {
                var documentCatgoryItem = new DocumentCatgoryItemBindableModel
                {
                    Item = item
                };
                // Null fields are looked up as empty strings, so the localization call never
                // receives null.
                documentCatgoryItem.DocumentCategory = LocalizationService?.GetLocalizedString(item.DocumentCategory ?? string.Empty);
                documentCatgoryItem.DocumentType = LocalizationService?.GetLocalizedString(item.DocumentType ?? string.Empty);
                documentCatgoryItem.CategoryDescription = LocalizationService?.GetLocalizedString(item.CategoryDescription ?? string.Empty);
                documentCatgoryItem.TypeDescription = LocalizationService?.GetLocalizedString(item.TypeDescription ?? string.Empty);
                documentCatgoryItem.DocumentCategoryDetailsList = currentContracts.Where(contract => contract.DocumentCategory == item.DocumentCategory).ToList();
                switch (count % 3)
                {
                    case 0:
                        documentCatgoryItem.ImageResource = "mpo_doc";
                        break;
                    case 1:
                        documentCatgoryItem.ImageResource = "onboarding_doc";
                        break;
                    case 2:
                        documentCatgoryItem.ImageResource = "profile_doc";
                        break;
                }
                count++;
                documentCatgoryList.Add(documentCatgoryItem);
            }
            Logger.Log("Exit", "PrepareDataSource");
            // All the work is synchronous; the sorted list is wrapped in a completed task.
            return await Task.FromResult(documentCatgoryList.OrderBy(s => s.DocumentCategory).ToList());
        }

        /// <summary>
        /// The navigation parameter is the country code, which is kept for Header and for the
        /// parameters sent onward.
        /// </summary>
        public override void Prepare(string parameter)
        {
            this._countryCode = parameter;
        }
        /// <summary>
        /// The page closes only when the returning parameter is flagged as the sole category. It
        /// unregisters in either case, so each registration handles one message; Initialize
        /// registers again on a reload.
        /// </summary>
        private void ProcessBackNavigation(object recipient, DocumentTypeParameterModel docTypeParameter)
        {
            if (docTypeParameter != null && docTypeParameter.IsOnlyOneCategory)
            {
                CloseCommand.Execute(null);
            }
            WeakReferenceMessenger.Default.Unregister<DocumentTypeParameterModel>(recipient);
        }
    }
}
