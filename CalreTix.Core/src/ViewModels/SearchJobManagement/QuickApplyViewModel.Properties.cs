/*
 * Holds the bindable state of the quick-apply screen and the download of a stored document for
 * viewing. Most members are flag, text and date properties whose setters store a backing field and
 * raise change notices so bound views refresh. A few getters are computed on every read from the
 * app configuration, the profile or other properties, so the setters that feed them also raise
 * those computed names. DownloadDocumentDetails checks storage permission when prompts are allowed
 * and fetches the document as base64. It then opens the in-app preview on non-Android platforms
 * or, on Android when a filename argument is given, saves and opens the file. Setting Profile
 * calls RaiseAllPropertiesChanged, and setting SelectedItem drives ResumeDocumentName and the
 * preview flags, so resume selection passes through those two setters in that order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.SearchJob;
using Consent = CalreTix.BusinessLogic.Models.Configuration.Consent;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;
using System.IO;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using CalreTix.Core.Models;
using System.Linq.Expressions;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels.SearchJobManagement;

public partial class QuickApplyViewModel : BaseViewModel<Tuple<JobDetailsModel, List<QuestionAnswer>, string>, bool>
{
    /// <summary>
    /// Downloads one document by id and type and shows it. Permission handling runs first and can
    /// end the call before any request is sent. The document is then fetched once and, depending on
    /// the platform, either previewed in the app or saved and opened as a file.
    /// </summary>
    public async Task DownloadDocumentDetails(string documentid, string documentTypeId, string filename, string documentType = "", string documentCategory = "")
    {
        Logger.Log(LogType.Enter, nameof(DownloadDocumentDetails));

        // The read status is taken before checking whether prompts are allowed. When they are not,
        // the whole block is skipped and the download goes ahead with no permission outcome
        // applied.
        var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
       
        if (_essentialsService.IsPermissionPopupAllowed())
        {
          
            // A request is made only when read access is not already granted. Its result is not
            // kept, because the status is checked again on the next lines.
            if (status != PermissionStatus.Granted)
            {
                await Permissions.RequestAsync<Permissions.StorageRead>();
            }
            var storageWriteStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            if (storageWriteStatus != PermissionStatus.Granted)
            {
                storageWriteStatus = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }

            // Reaching here without a grant shows an Ok dialog with the localized storage message
            // and returns, so no network call is made.
            if (storageWriteStatus != PermissionStatus.Granted)
            {
                var message = LocalizationService.GetLocalizedString("StoragePermissionNeed");
                var viewParameter = new DialogViewParameterModel(null, TypeButton.Ok, message, string.Empty);
                await NavigationService.ShowPopupAsync<DialogViewModel>((viewModel) =>
                {

                    viewModel.Prepare(viewParameter);

                }, new PopupClear
                {
                    ReturnData = ReturnButton.Ok
                });

                Logger.Log("Exit No Permission", nameof(DownloadDocumentDetails));
                return;

            }
        }

        // The request always carries a single document built from the two ids and a fixed
        // source-application tag. documentid and documentTypeId are sent as given, even when null
        // or empty.
        var downloadDocumentRequest = new DocumentRequest
        {
            DocumentSourceApplication = "BULLHORN",
            Documents = new List<DocumentBase>
                        {
                            new DocumentBase { DocumentId = documentid, DocumentTypeId = documentTypeId }
                        }
        };

        try
        {
            // IsBusy is cleared straight after the call rather than in finally. Later awaits, such
            // as the preview navigation or the alert, then run without the busy indicator. Both
            // catch blocks clear it again for the case where the service call throws.
            IsBusy = true;
            DownLoadDocumentResponse downloadDocumentResponse = await _documentService.GetDownLoadDocument(downloadDocumentRequest);
            IsBusy = false;
            // A null response and a response without content are handled the same way: an error
            // alert is shown and the method returns, with the busy flag already cleared.
            if (downloadDocumentResponse == null || downloadDocumentResponse.DocumentContent == null)
            {
                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("DocumentNotFound"));
                return;
            }
            // The file name from the response, not the filename argument, names the previewed or
            // saved file.
            var resumeFileName = downloadDocumentResponse.FileName;
            // A name without an extension gets .pdf appended, so cv becomes cv.pdf while
            // report.docx stays unchanged. A null name also counts as having no extension, and
            // null plus .pdf gives .pdf.
            if (string.IsNullOrEmpty(Path.GetExtension(resumeFileName)))
            {
                resumeFileName += ".pdf";
            }

            // Every platform other than Android takes the preview path and returns here; Android
            // falls through to saving the file.
            if (_essentialsService.GetPlatform() != DevicePlatform.Android)
            {
                var document = new AttachmentModel();
                // Content arrives as base64 text. Invalid text makes FromBase64String throw a
                // FormatException, which on this path lands in the general catch and is only
                // logged.
                document.File = Convert.FromBase64String(downloadDocumentResponse.DocumentContent);
                document.FileName = resumeFileName;
                // The extension is the text after the last dot. For report.PDF, Split gives PDF,
                // the Replace adds a leading dot and ToLower gives .pdf, so FileExtension keeps
                // its dot.
                document.FileExtension = resumeFileName.Split('.').LastOrDefault();
                document.FileExtension = document.FileExtension.Replace(document.FileExtension, "." + document.FileExtension).ToLower();
                await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(document);
                return;
            }
            // On Android nothing is saved when the filename argument is null or empty. The call
            // then ends after the download without any message.
            if (!string.IsNullOrEmpty(filename))
            {
                // Decoding and saving share this inner try. A bad base64 payload or a failure to
                // save or open the file shows the FileNotSupported alert instead of reaching the
                // outer catches.
                try
                {
                    await _fileService.SaveAndOpenFileAsync(Convert.FromBase64String(downloadDocumentResponse.DocumentContent), resumeFileName);
                }
                catch
                {
                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
                }
            }
        }
        catch (CustomHttpRequestException ex)
        {
            IsBusy = false;
            // When HandleTokenRequiredException reports that it handled the error, the method
            // returns with no logging and no error view; the finally block still writes the exit
            // log.
            if (await HandleTokenRequiredException(ex)) return;
            Logger.LogException(ex);

            // HTTP failures not handled by the token check are logged and then shown through
            // ShowErrorView.
            ShowErrorView(ex);
        }
        catch (Exception ex)
        {
            IsBusy = false;
            // Non-HTTP failures get the same token check and are then only logged, so the user
            // sees no message.
            if (await HandleTokenRequiredException(ex)) return;
            Logger.Log(ex);

        }
        finally
        {
            // Runs on every exit from the try, including its early returns and the token-handled
            // returns in the catches.
            Logger.Log("Exit", nameof(DownloadDocumentDetails));
        }
    }

    /// <summary>
    /// The collection is rebuilt on every read, so two reads return two separate collections. An
    /// item is kept only when a job is loaded and ShouldDisplayConsent accepts it, given whether a
    /// profile exists and the job's specialisations. With no job or no configured consents, the
    /// result is empty. OrderBy is stable, so consents with equal DisplayOrder keep their
    /// configuration order: orders 2, 1, 2 for A, B, C give B, A, C.
    /// </summary>
    public ObservableCollection<Consent> Consents
    {
        get
        {
            if (AppConfigModel != null
            && AppConfigModel.Consents != null
            && AppConfigModel.Consents.Any())
            {
                var filteredConsents = new List<Consent>();
                if (JobDetailsModel != null)
                {
                    foreach (var consent in AppConfigModel.Consents)
                    {

                        if (consent.ShouldDisplayConsent(Profile != null, JobDetailsModel?.Specialisations))
                        {
                            filteredConsents.Add(consent);
                        }
                    }
                }

                var orderedConsents = filteredConsents.OrderBy(c => c.DisplayOrder);

                return new ObservableCollection<Consent>(orderedConsents);
            }

            return new ObservableCollection<Consent>();
        }
    }

    public bool IsResumeDropdownVisible
    {
        // The dropdown is shown unless the jobs section of the app configuration blocks
        // resumeDropdown. The value is looked up again on each read.
        get => !AppConfigService.IsFeatureBlocked(AppConfigModel, "jobs", "resumeDropdown");
    }

    public bool IsResumeMandatory
    {
        // Same lookup with the resumeMandatory key: the resume is required unless that feature is
        // blocked.
        get => !AppConfigService.IsFeatureBlocked(AppConfigModel, "jobs", "resumeMandatory");
    }
    public string IconResume
    {
        get { return LocalizationService.GetLocalizedString("IconResume"); }

    }
    public string IconNoResume => LocalizationService.GetLocalizedString("IconNoResume");

    public ObservableCollection<ScreenQuestionBindableModel> KnockoutQuestions
    {
        get => _knockoutQuestions;
        set => SetProperty(ref _knockoutQuestions, value);
    }

    public ProfileModel Profile
    {
        get => _profile;
        // After storing the value, the setter calls RaiseAllPropertiesChanged. Computed getters
        // that depend on the profile, such as Consents and ConsentsVisiblity, are therefore
        // re-read along with it.
        private set
        {
            SetProperty(ref _profile, value);
            RaiseAllPropertiesChanged();
        }
    }

    public string JobApplyType
    {
        get => _jobApplyType;
        set => SetProperty(ref _jobApplyType, value);
    }
    public bool IsJobApplyTypeVisible
    {
        get => _isJobApplyTypeVisible;
        set => SetProperty(ref _isJobApplyTypeVisible, value);
    }
    public JobDetailsModel JobDetailsModel
    {
        get => _jobDetailsModel;
        set => SetProperty(ref _jobDetailsModel, value);
    }

    public List<QuestionAnswer> QuestionAnswers
    {
        get => _questionAnswers;
        set => SetProperty(ref _questionAnswers, value);
    }
    public string CountryCode
    {
        get => _countryCode;
        // Setting the code also sets IsSpainEducationVisible by an exact, case-sensitive
        // comparison: ES turns it on, while es or null turn it off. The setter then raises
        // CountryCode and TypeOfIdentificationVisiblity so their bindings read them again.
        set
        {
            SetProperty(ref _countryCode, value);
            IsSpainEducationVisible = CountryCode == "ES";
            RaisePropertyChanged(nameof(CountryCode));
            RaisePropertyChanged(nameof(TypeOfIdentificationVisiblity));
        }
    }

    public bool IsSpainEducationVisible
    {
        get => _isSpainEducationVisible;
        set
        {
            SetProperty(ref _isSpainEducationVisible, value);
            RaisePropertyChanged(nameof(IsSpainEducationVisible));
        }
    }

    public bool TypeOfIdentificationVisiblity
    {
        // The result comes from the showNationalIdTypes feature in the jobs section, not from
        // CountryCode. It is re-read when the CountryCode or Profile setter raises its name.
        get => !AppConfigService.IsFeatureBlocked(AppConfigModel, "jobs", "showNationalIdTypes");
    }

    /// <summary>
    /// This setter and the flag setters below it assign the field directly. They raise a change
    /// notice on every set, even when the value has not changed.
    /// </summary>
    public bool IsEducationForNlVisible
    {
        get => _isEducationForNlVisible;
        set
        {
            _isEducationForNlVisible = value;
            RaisePropertyChanged(nameof(IsEducationForNlVisible));
        }
    }

    public bool IsFirstNameEditingEnabled
    {
        get => _isfirstNameEditingEnabled;
        set
        {
            _isfirstNameEditingEnabled = value;
            RaisePropertyChanged(nameof(IsFirstNameEditingEnabled));
        }
    }

    public bool IsLastNameEditingEnabled
    {
        get => _isLastNameEditingEnabled;
        set
        {
            _isLastNameEditingEnabled = value;
            RaisePropertyChanged(nameof(IsLastNameEditingEnabled));
        }
    }

    public bool IsSecondSurnameEditingEnabled
    {
        get => _isSecondSurnameEditingEnabled;
        set
        {
            _isSecondSurnameEditingEnabled = value;
            RaisePropertyChanged(nameof(IsSecondSurnameEditingEnabled));
        }
    }

    public bool EducationFromMandatory
    {
        get => _educationFromMandatory;
        set
        {
            _educationFromMandatory = value;
            RaisePropertyChanged(nameof(EducationFromMandatory));
        }
    }

    public bool EducationToMandatory
    {
        get => _educationToMandatory;
        set
        {
            _educationToMandatory = value;
            RaisePropertyChanged(nameof(EducationToMandatory));
        }
    }


    public bool IsEmailEditingEnabled
    {
        get => _isEmailEditingEnabled;
        set
        {
            _isEmailEditingEnabled = value;
            RaisePropertyChanged(nameof(IsEmailEditingEnabled));
        }
    }

    public bool IsMobileEditingEnabled
    {
        get => _isMobileEditingEnabled;
        set
        {
            _isMobileEditingEnabled = value;
            RaisePropertyChanged(nameof(IsMobileEditingEnabled));
        }
    }

    public bool IsIdentificationDropdownEnabled
    {
        get => _isIdentificationDropdownEnabled;
        set
        {
            _isIdentificationDropdownEnabled = value;
            RaisePropertyChanged(nameof(IsIdentificationDropdownEnabled));
        }
    }

    public bool IsIdentificationEditingEnabled
    {
        get => _isIdentificationEditingEnabled;
        set
        {
            _isIdentificationEditingEnabled = value;
            RaisePropertyChanged(nameof(IsIdentificationEditingEnabled));
        }
    }

    public bool IsPostalCodeEditingEnabled
    {
        get => _isPostalCodeEditingEnabled;
        set
        {
            _isPostalCodeEditingEnabled = value;
            RaisePropertyChanged(nameof(IsPostalCodeEditingEnabled));
        }
    }

    public bool IsSecondSurNameVisible
    {
        get => _isSecondSurNameVisible;
        set
        {
            _isSecondSurNameVisible = value;
            RaisePropertyChanged(nameof(IsSecondSurNameVisible));
        }
    }

    public string PlaceholderLastname
    {
        get => _placeholderLastname;
        set
        {
            _placeholderLastname = value;
            RaisePropertyChanged(nameof(PlaceholderLastname));
        }
    }



    public AttachmentModel CoverLetterModel
    {
        get => _coverLetterModel;
        set
        {
            _coverLetterModel = value;
            RaisePropertyChanged(nameof(CoverLetterModel));
        }
    }

    public AttachmentModel ResumeModel
    {
        get => _resumeModel;
        set
        {
            _resumeModel = value;
            RaisePropertyChanged(nameof(ResumeModel));
        }
    }

    /// <summary>
    /// The setter also raises CoverLetterButtonVisibility, because that getter is computed from
    /// this name.
    /// </summary>
    public string CoverLetterName
    {
        get => _coverLetterName;
        set
        {
            _coverLetterName = value;
            RaisePropertyChanged(nameof(CoverLetterName));
            RaisePropertyChanged(nameof(CoverLetterButtonVisibility));
        }
    }

    /// <summary>
    /// Every change resets preview availability to false, both here and on SelectedFileVBModel, so
    /// a caller that wants preview must turn it back on afterwards, as the SelectedItem setter
    /// does. The file model's shown name is passed through GetTailTruncatedDocumentName with the
    /// FileLength20 constant. ResumeButtonVisibility is raised because it is computed from this
    /// name.
    /// </summary>
    public string ResumeDocumentName
    {
        get => _resumeDocumentName;
        set
        {
            _resumeDocumentName = value;

            IsPreviewAvailable = false;
            if (SelectedFileVBModel != null)
            {
                SelectedFileVBModel.IsPreviewAvailable = false;
                SelectedFileVBModel.FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(value, FileLength20);
            }
            RaisePropertyChanged(nameof(ResumeDocumentName));
            RaisePropertyChanged(nameof(ResumeButtonVisibility));
        }

    }
    public string CoverLetterFileType
    {
        get => _coverLetterFileType;
        set
        {
            SetProperty(ref _coverLetterFileType, value);
            RaisePropertyChanged(nameof(CoverLetterFileType));
        }
    }

    public bool DetailsSeperatorVisiblity
    {
        get => _detailsSeperatorVisiblity;
        set
        {
            _detailsSeperatorVisiblity = value;
            RaisePropertyChanged(nameof(DetailsSeperatorVisiblity));
        }
    }

    public ObservableCollection<string> IdTypes
    {
        get => _idTypes;
        set => SetProperty(ref _idTypes, value);
    }

    public ObservableCollection<ItemModel> IdTypeDataList
    {
        get => _idTypeDataList;
        set => SetProperty(ref _idTypeDataList, value);
    }

    public string SelectedIdType
    {
        get => _selectedIdType;
        set
        {
            _selectedIdType = value;
            RaisePropertyChanged(nameof(SelectedIdType));
        }
    }

    public Degree SelectedDegree
    {
        get => _selectedDegree;
        set
        {
            _selectedDegree = value;
            RaisePropertyChanged(nameof(SelectedDegree));
        }
    }

    public string NieNif
    {
        get => _nieNif;
        set
        {
            _nieNif = value;
            RaisePropertyChanged(nameof(NieNif));
        }
    }

    public string ZipCode
    {
        get => _zipCode;
        set
        {
            _zipCode = value;
            RaisePropertyChanged(nameof(ZipCode));
        }
    }

    public string State
    {
        get => _state;
        set
        {
            _state = value;
            RaisePropertyChanged(nameof(State));
        }
    }

    public string City
    {
        get => _city;
        set
        {
            _city = value;
            RaisePropertyChanged(nameof(City));
        }
    }

    public string CurrentJobName
    {
        get => _currentJobName;
        set
        {
            _currentJobName = value;
            RaisePropertyChanged(nameof(CurrentJobName));
        }
    }

    public string CurrentJobOrganisation
    {
        get => _currentJobOrganisation;
        set
        {
            _currentJobOrganisation = value;
            RaisePropertyChanged(nameof(CurrentJobOrganisation));
        }
    }

    public DateTime CurrentJobStartDate
    {
        get => _currentJobStartDate;
        set
        {
            _currentJobStartDate = value;
            RaisePropertyChanged(nameof(CurrentJobStartDate));
        }
    }

    public ObservableCollection<ItemModel> EducationDegreeDataList
    {
        get => _educationDegreeDataList;
        set => SetProperty(ref _educationDegreeDataList, value);
    }

    public DateTime CurrentJobEndDate
    {
        get => _currentJobEndDate;
        set
        {
            _currentJobEndDate = value;
            RaisePropertyChanged(nameof(CurrentJobEndDate));
        }
    }

    public string University
    {
        get => _university;
        set
        {
            _university = value;
            RaisePropertyChanged(nameof(University));
        }
    }

    public string EducationType
    {
        get => _educationType;
        set
        {
            _educationType = value;
            RaisePropertyChanged(nameof(EducationType));
        }
    }

    public DateTime EducationStartDate
    {
        get => _educationStartDate;
        set
        {
            _educationStartDate = value;

            RaisePropertyChanged(nameof(EducationStartDate));
        }
    }

    /// <summary>
    /// The date and its display text are kept in step: when the formatted value differs from
    /// EducationEndDateText, the text is rewritten. For 5 March 2024 the text becomes 05/03/2024.
    /// The slash in the format stands for the current culture's date separator, so a culture that
    /// uses dots gives 05.03.2024. The field is assigned and the change raised whether or not the
    /// text changed.
    /// </summary>
    public DateTime EducationEndDate
    {
        get => _educationEndDate;
        set
        {
            if (EducationEndDateText != value.ToString("dd/MM/yyyy"))
            {
                SetProperty(ref _educationEndDate, value);
                EducationEndDateText = _educationEndDate.ToString("dd/MM/yyyy");
            }

            _educationEndDate = value;
            RaisePropertyChanged(nameof(EducationEndDate));
        }
    }

    /// <summary>
    /// This text is the comparison key in the EducationEndDate setter. When it already holds the
    /// formatted date, setting the date leaves the text untouched.
    /// </summary>
    public string EducationEndDateText
    {
        get => _educationEndDateText;
        set
        {
            SetProperty(ref _educationEndDateText, value);
        }
    }
    public bool IsCoverLetterPresent
    {
        get => _isCoverLetterPresent;
        set
        {
            _isCoverLetterPresent = value;
            RaisePropertyChanged(nameof(IsCoverLetterPresent));
        }
    }

    public bool IsGraduated
    {
        get => _isGraduated;
        set
        {
            _isGraduated = value;
            RaisePropertyChanged(nameof(IsGraduated));
        }
    }

    public bool IsRecruitingChecked
    {
        get => _isRecruitingChecked;
        set
        {
            _isRecruitingChecked = value;
            RaisePropertyChanged(nameof(IsRecruitingChecked));
        }
    }

    public bool IsRecruitingConsentChecked
    {
        get => _isRecruitingConsentChecked;
        set
        {
            _isRecruitingConsentChecked = value;
            RaisePropertyChanged(nameof(IsRecruitingConsentChecked));
        }
    }

    public bool IsMarketingCommunicationChecked
    {
        get => _isMarketingCommunicationChecked;
        set
        {
            _isMarketingCommunicationChecked = value;
            RaisePropertyChanged(nameof(IsMarketingCommunicationChecked));
        }
    }

    public bool IsSensitiveDataChecked
    {
        get => _isSensitiveDataChecked;
        set
        {
            _isSensitiveDataChecked = value;
            RaisePropertyChanged(nameof(IsSensitiveDataChecked));
        }
    }
    public bool IsRecruiting1YearChecked
    {
        get => _isRecruiting1YearChecked;
        set
        {
            _isRecruiting1YearChecked = value;
            RaisePropertyChanged(nameof(IsRecruiting1YearChecked));
        }
    }
    public bool IsPromotionalEmailsChecked
    {
        get => _isPromotionalEmailsChecked;
        set
        {
            _isPromotionalEmailsChecked = value;
            RaisePropertyChanged(nameof(IsPromotionalEmailsChecked));
        }
    }
    public bool IsEmploymentOpportunitiesChecked
    {
        get => _isEmploymentOpportunitiesChecked;
        set
        {
            _isEmploymentOpportunitiesChecked = value;
            RaisePropertyChanged(nameof(IsEmploymentOpportunitiesChecked));
        }
    }
    public bool IsTrainingEvaluationCourcesChecked
    {
        get => _isTrainingEvaluationCourcesChecked;
        set
        {
            _isTrainingEvaluationCourcesChecked = value;
            RaisePropertyChanged(nameof(IsTrainingEvaluationCourcesChecked));
        }
    }
    public bool IsCommercialInformationChecked
    {
        get => _isCommercialInformationChecked;
        set
        {
            _isCommercialInformationChecked = value;
            RaisePropertyChanged(nameof(IsCommercialInformationChecked));
        }
    }
    public bool IsSensitivePersonalDataChecked
    {
        get => _isSensitivePersonalDataChecked;
        set
        {
            _isSensitivePersonalDataChecked = value;
            RaisePropertyChanged(nameof(IsSensitivePersonalDataChecked));
        }
    }
    public bool ResumeCvFieldsVisibility
    {
        get => _resumeCvFieldsVisibility;
        set
        {
            _resumeCvFieldsVisibility = value;
            RaisePropertyChanged(nameof(ResumeCvFieldsVisibility));
        }
    }

    public bool ResumeFieldsVisibility
    {
        get => _resumeFieldsVisibility;
        set
        {
            SetProperty(ref _resumeFieldsVisibility, value);

        }
    }
    /// <summary>
    /// True while the resume name is null or empty, and the cover-letter getter below works the
    /// same way. Both are computed, so their notices come from the ResumeDocumentName and
    /// CoverLetterName setters.
    /// </summary>
    public bool ResumeButtonVisibility { get => string.IsNullOrEmpty(ResumeDocumentName); }
    public bool CoverLetterButtonVisibility { get => string.IsNullOrEmpty(CoverLetterName); }

    public string ResumeFileType
    {
        get => _resumeFileType;
        set
        {

            SetProperty(ref _resumeFileType, value);
            RaisePropertyChanged(nameof(ResumeFileType));
        }
    }

    public string PickerSource
    {
        get => _pickerSource;
        set
        {
            SetProperty(ref _pickerSource, value);
            RaisePropertyChanged(nameof(PickerSource));
        }
    }

    public bool IsGraduateChkBoxClicked
    {
        get => _isGraduateChkBoxClicked;
        set => SetProperty(ref _isGraduateChkBoxClicked, value);
    }

    public bool IsMyDataChkBoxClicked
    {
        get => _isMyDataChkBoxClicked;
        set => SetProperty(ref _isMyDataChkBoxClicked, value);
    }

    public bool IsGPolicyChkBoxClicked
    {
        get => _isPolicyChkBoxClicked;
        set => SetProperty(ref _isPolicyChkBoxClicked, value);
    }

    public DateTime FromDate
    {
        get => _fromDate;
        set
        {
            SetProperty(ref _fromDate, value);

            RaisePropertyChanged(nameof(FromDate));
        }
    }

    public DateTime ToDate
    {
        get => _toDate;
        set
        {
            SetProperty(ref _toDate, value);
            RaisePropertyChanged(nameof(ToDate));
        }
    }
    public bool ResumeContainerVisiblity
    {
        get => _resumeContainerVisiblity;
        set => SetProperty(ref _resumeContainerVisiblity, value);
    }

    public bool PolandJobContainerVisiblity
    {
        get => _polandJobContainerVisiblity;
        set => SetProperty(ref _polandJobContainerVisiblity, value);
    }

    public bool GraduatedCheckBoxVisiblity
    {
        get => _graduatedCheckBoxVisiblity;
        set => SetProperty(ref _graduatedCheckBoxVisiblity, value);
    }

    public bool UgPgProgramVisiblity
    {
        get => _ugPgProgramVisiblity;
        set => SetProperty(ref _ugPgProgramVisiblity, value);
    }

    public bool InstituteUniversityVisiblity
    {
        get => _instituteUniversityVisiblity;
        set => SetProperty(ref _instituteUniversityVisiblity, value);
    }

    public bool AdvanceEducationVisiblity
    {
        get => _advanceEducationVisiblity;
        set => SetProperty(ref _advanceEducationVisiblity, value);
    }

    public bool FromDurationVisiblity
    {
        get => _fromDurationVisiblity;
        set => SetProperty(ref _fromDurationVisiblity, value);
    }

    public bool ToDateDurationVisiblity
    {
        get => _toDateDurationVisiblity;
        set => SetProperty(ref _toDateDurationVisiblity, value);
    }

    public bool DurationVisiblity
    {
        get => _durationVisiblity;
        set => SetProperty(ref _durationVisiblity, value);
    }

    public bool CurrentMostOrganizationJobNameVisiblity
    {
        get => _currentMostOrganizationJobNameVisiblity;
        set => SetProperty(ref _currentMostOrganizationJobNameVisiblity, value);
    }

    public bool CurrentMostRecentJobNameVisiblity
    {
        get => _currentMostRecentJobNameVisiblity;
        set => SetProperty(ref _currentMostRecentJobNameVisiblity, value);
    }
    public bool CurrentMostRecentJobLabelVisiblity
    {
        get => _currentMostRecentJobLabelVisiblity;
        set => SetProperty(ref _currentMostRecentJobLabelVisiblity, value);
    }

    public bool ResumeVisiblity
    {
        get => _resumeVisiblity;
        set => SetProperty(ref _resumeVisiblity, value);
    }

    public bool NoResumeVisiblity
    {
        get => _noResumeVisiblity;
        set => SetProperty(ref _noResumeVisiblity, value);
    }

    public bool CoverLetterVisiblity
    {
        get => _coverLetterVisiblity;
        set => SetProperty(ref _coverLetterVisiblity, value);
    }

    public bool NoResumeUsVisiblity
    {
        get => _noResumeUsVisiblity;
        set => SetProperty(ref _noResumeUsVisiblity, value);
    }

    public bool IsSkillDropdownVisible
    {
        get => _isSkillDropdownVisible;
        set => SetProperty(ref _isSkillDropdownVisible, value);
    }

    public bool ResumeSwitchVisiblity
    {
        get => _resumeSwitchVisiblity;
        set => SetProperty(ref _resumeSwitchVisiblity, value);
    }


    /// <summary>
    /// With no profile loaded, consents are always shown. With a profile, the result is whatever
    /// IsFeatureBlocked returns for IsConsentVisible, used directly rather than negated like the
    /// AppConfigService lookups above. Because it is computed on read, the Profile setter is what
    /// refreshes it.
    /// </summary>
    public bool ConsentsVisiblity
    {
        get
        {
            if (Profile == null)
            {
                return true;
            }
            return IsFeatureBlocked("IsConsentVisible");
        }
    }
    public string JobName
    {
        get => _jobName;
        set
        {
            SetProperty(ref _jobName, value);
            RaisePropertyChanged(nameof(JobName));
        }
    }
    public string Organization
    {
        get => _organization;
        set
        {
            SetProperty(ref _organization, value);
            RaisePropertyChanged(nameof(Organization));
        }
    }

    public string Institute
    {
        get => _institute;
        set => SetProperty(ref _institute, value);
    }

    public string UgDiploma
    {
        get => _ugDiploma;
        set => SetProperty(ref _ugDiploma, value);
    }

    public string LblResume
    {
        get => _lblResume;
        set
        {
            SetProperty(ref _lblResume, value);
            RaisePropertyChanged(nameof(LblResume));
        }
    }

    public bool IsVacaniesEmailChecked
    {
        get => _isVacaniesEmailChecked;
        set
        {
            _isVacaniesEmailChecked = value;
            RaisePropertyChanged(nameof(IsVacaniesEmailChecked));
        }
    }

    public bool IsNAConsentChecked
    {
        get => _isNAConsentChecked;
        set
        {
            _isNAConsentChecked = value;
            RaisePropertyChanged(nameof(IsNAConsentChecked));
        }
    }

    /// <summary>
    /// The setter first clears ResumeDocumentName, which resets the preview flags, and clears
    /// IsRefresh, then stores and raises the new item. A null item stops there and leaves no resume
    /// chosen.
    /// </summary>
    public DocumentList SelectedItem
    {
        get => _selectedItem;
        set
        {
            ResumeDocumentName = null;
            IsRefresh = false;
            _selectedItem = value;
            RaisePropertyChanged(nameof(SelectedItem));
            if (_selectedItem != null)
            {
                // The upload entry is recognised by comparing the item's name with the localized
                // UploadResume string, so the match depends on the current language. Choosing it
                // clears the picker's text box and starts SelectResume instead of setting a resume
                // name.
                if (_selectedItem.DocumentName == LocalizationService.GetLocalizedString("UploadResume"))
                {
                    CVPickerBlockVm.TextboxControlBlockVm.ClearTextIconTappedCommand.Execute(null);
                    SelectResume();
                }
                else
                {
                    // For a stored document, the name is set, which resets the preview flags, and
                    // only then is preview turned back on unless IsManpowerEngineeringJob is true.
                    // The dropdown is marked unavailable. SelectedFileVBModel's preview flag is
                    // set true whatever IsManpowerEngineeringJob holds.
                    ResumeDocumentName = _selectedItem.DocumentName;
                    IsPreviewAvailable = !IsManpowerEngineeringJob;
                    IsDropDownAvailable = false;
                    if (SelectedFileVBModel != null)
                    {
                        SelectedFileVBModel.IsPreviewAvailable = true;
                    }
                }
            }
        }
    }
}
