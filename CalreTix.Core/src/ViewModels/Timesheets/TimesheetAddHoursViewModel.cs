/*
 * Drives a popup for entering hours on one timesheet day. Prepare receives the day view model and
 * a date string. Initialize then builds three auto-suggestion boxes (project, task and hour type)
 * and prefills them from the day's lists or from an entry being edited. Selections, notes and
 * typed hours are written straight into the day view model in DayTuple.Item1, which owns
 * validation and the actual save. An optional attachment picked through the upload block is held
 * in DocumentData and uploaded to the timesheet before that save. Save and cancel close the popup
 * by setting ReturData and IsClosePopup.
 */
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.DocumentManagement;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.Core.Enums;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
namespace CalreTix.Core.ViewModels.Timesheets
{
    public partial class TimesheetAddHoursViewModel : BaseViewModel<Tuple<TimesheetDayViewModel, string>, bool>
    {
		#region Constructors

		/// <summary>
		/// The upload block is built here, so its attach and remove commands are wired before
		/// Prepare runs. GetSelectedFileCommand returns a new Command on each read, so the block
		/// keeps the instance read at this point. The size limits come from
		/// BusinessLogic.Constants.
		/// </summary>
		public TimesheetAddHoursViewModel(
        IEssentialsService essentialsService,
		IColors colors, IAlertService alertService,
		ISecureStorage secureStorageService,
		  IFileService fileService, ITimesheetService timesheetService,
		IServiceProvider serviceProvider) : base(colors,serviceProvider)
		{
			_essentialsService = essentialsService;
			_colors = colors;
            _alertService = alertService;
            _secureStorageService = secureStorageService;
			_fileService = fileService;
			_timesheetService = timesheetService;
			MivarexUploadBlockVm = new MivarexUploadControlBlockModel(_essentialsService, _colors, _alertService,
				_secureStorageService, NavigationService,
				null, LocalizationService, Logger)
			{
				UploadType = UploadType.AddAttachment,
				SelectFileImage = "attach_file",
				SelectFileText = LocalizationService.GetLocalizedString("AddAttachment"),
				AttachDocumentCommand = GetSelectedFileCommand
			};
			// These settings go on the nested selected-file block, which the DocumentData setter
			// later fills with the file name and the preview command.
			MivarexUploadBlockVm.MivarexSelectedFileBlockVm.Placeholder = LocalizationService.GetLocalizedString("AttachFile");
			MivarexUploadBlockVm.MivarexSelectedFileBlockVm.RemoveAttachCommand = RemoveAttachmentCommand;
			MivarexUploadBlockVm.UpLoadSizeInMb = BusinessLogic.Constants.FileSizeTwoMb;
			MivarexUploadBlockVm.UpLoadImageSizeInMb = BusinessLogic.Constants.ImageSizeFourMb;
			MivarexUploadBlockVm.IsFromTimesheet = true;
		}



		#endregion

		#region Methods

		/// <summary>
		/// The tuple must be stored first because Initialize reads DayTuple.Item1 and Item2 without
		/// checks. Initialize is started but not awaited, so Prepare can return before it finishes.
		/// </summary>
		public override void Prepare(Tuple<TimesheetDayViewModel,string> tuple)
		{
			IsClosePopup = false;
			DayTuple = tuple;
			if (DayTuple != null && DayTuple.Item1 != null)
			{
				// Kept as the target timesheet for UploadDocument. It is left unset when the tuple
				// or its day view model is null.
				TimesheetId = DayTuple.Item1.TimesheetId;
			}
			Initialize();
		}


		public override async Task Initialize()
		{
			await base.Initialize();
			// Each box gets its own selection command. The project placeholder always carries the
			// required marker, while the task placeholder gains one only when a chosen project has
			// TaskRequired.
			ProjectListAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger, NavigationService)

			{
				IsDropDownEnabled = true,
				PlaceholderText = LocalizationService.GetLocalizedString("ProjectRequired") + " *",
				ItemSelectedCommand = ProjectSelectedCommand,
			};
			TaskListAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger,
				NavigationService)

			{
				IsDropDownEnabled = true,
				PlaceholderText = LocalizationService.GetLocalizedString("TaskRequired"),
				ItemSelectedCommand = TaskListSelectedCommand,
			};
			TypeofHoursAutoSuggestionbox = new AutoSuggestionBlockModel(_colors, null, LocalizationService, Logger,
				NavigationService)

			{
				IsDropDownEnabled = true,
				PlaceholderText = LocalizationService.GetLocalizedString("TypeofHours"),
				ItemSelectedCommand = TypeofHoursSelectedCommand,
			};

			// Assigning Notes runs its setter, which writes the same text back into the day view
			// model.
			SelectedDate = DayTuple.Item2;
			Notes = DayTuple.Item1.Notes;
			IsMonthly = DayTuple.Item1.IsMonthlyTimesheet;
			IsWeekly = DayTuple.Item1.IsWeeklyTimesheet;


			// Only a monthly sheet gets task and hour-type sources up front. A weekly sheet gets
			// them when a project is picked, or in the single-project and edit branches below.
			ProjectListAutoSuggestionbox.DataSource = DayTuple.Item1.ProjectList;

			if (IsMonthly)
			{
				TaskListAutoSuggestionbox.DataSource = DayTuple.Item1.TaskList;
				TypeofHoursAutoSuggestionbox.DataSource = DayTuple.Item1.TypeofHoursList;
			}


			if (DayTuple.Item1.ProjectList != null && DayTuple.Item1.ProjectList.Count > 0)
			{
				// A lone project is preselected as if it had been picked: its name is shown, task
				// and hour-type sources are loaded, and a lone task is selected as well. With no
				// tasks at all, the task box is hidden.
				if (DayTuple.Item1.ProjectList.Count() == 1)
				{
					ProjectListAutoSuggestionbox.Text = DayTuple.Item1.ProjectList[0].DisplayText;
					ProjectListAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.ProjectList[0].DisplayText;
					var taskList = DayTuple.Item1.Tasks;
					TaskListAutoSuggestionbox.DataSource = DayTuple.Item1.TaskList;
					TypeofHoursAutoSuggestionbox.DataSource = DayTuple.Item1.TypeofHoursList;

					// The list item's Data holds the project model, and its TaskRequired flag adds
					// the marker to the task placeholder.
					if (((BusinessLogic.Models.Timesheets.TimesheetDay.TimesheetDayProjectModel)DayTuple.Item1.ProjectList[0].Data).TaskRequired)
					{
						TaskListAutoSuggestionbox.PlaceholderText += " *";
					}

					if (DayTuple.Item1.TaskList != null && DayTuple.Item1.TaskList.Count > 0)
					{
						if (DayTuple.Item1.TaskList.Count() == 1)
						{
							TaskListAutoSuggestionbox.Text = DayTuple.Item1.TaskList[0].DisplayText;
							TaskListAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.TaskList[0].DisplayText;
							DayTuple.Item1.SelectedTask =
								((TimesheetDayTaskModel)DayTuple.Item1.TaskList[0].Data);
						}
						TypeofHoursAutoSuggestionbox.DataSource = DayTuple.Item1.TypeofHoursList;
					}
					else
					{
						TaskListAutoSuggestionbox.IsVisible = false;
					}
				}
				else
				{
					// With several projects nothing is preselected and the list stays the dropdown
					// source.
					ProjectListAutoSuggestionbox.DataSource = DayTuple.Item1.ProjectList;
				}
			}




			// This runs whatever the project count, so a lone task is preselected even when
			// several projects are listed. With several tasks, only a monthly sheet gets the task
			// source here.
			if (DayTuple.Item1.TaskList != null && DayTuple.Item1.TaskList.Count > 0)
			{
				if (DayTuple.Item1.TaskList.Count() == 1)
				{
					TaskListAutoSuggestionbox.Text = DayTuple.Item1.TaskList[0].DisplayText;
					TaskListAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.TaskList[0].DisplayText;
					DayTuple.Item1.SelectedTask =
						((TimesheetDayTaskModel)DayTuple.Item1.TaskList[0].Data);
				}
				else if (IsMonthly)
				{
					TaskListAutoSuggestionbox.DataSource = DayTuple.Item1.TaskList;
				}
			}

			// Editing an existing entry. Its minutes and hours go through the InputMinutes and
			// InputHours setters, which also forward them to the day view model; for example, 1
			// hour 30 minutes becomes "1" and "30". The entry's project is copied into
			// SelectedProject.
			if (DayTuple.Item1.SelectedHourEntryModel != null)
			{
				InputMinutes = DayTuple.Item1.SelectedHourEntryModel.Minutes.ToString();
				InputHours = DayTuple.Item1.SelectedHourEntryModel.Hours.ToString();
				DayTuple.Item1.SelectedProject = DayTuple.Item1.SelectedHourEntryModel.Project;
				if (IsMonthly)
				{
					// Monthly sheets show only the entry's hour-type name in the box.
					TypeofHoursAutoSuggestionbox.Text = DayTuple.Item1.SelectedHourEntryModel.HourType.Name;
					TypeofHoursAutoSuggestionbox.TextboxControlBlockVm.Text =
						DayTuple.Item1.SelectedHourEntryModel.HourType.Name;
				}

				// Weekly sheets show the entry's project, hour-type and task names, then reload
				// sources and repeat the single-task and single-hour-type preselection. A lone
				// hour type replaces the name taken from the entry.
				if (IsWeekly)
				{
					ProjectListAutoSuggestionbox.Text = DayTuple.Item1.SelectedHourEntryModel?.Project?.Name;
					ProjectListAutoSuggestionbox.TextboxControlBlockVm.Text =
						DayTuple.Item1.SelectedHourEntryModel?.Project?.Name;
					TypeofHoursAutoSuggestionbox.Text = DayTuple.Item1.SelectedHourEntryModel?.HourType?.Name;
					TypeofHoursAutoSuggestionbox.TextboxControlBlockVm.Text =
						DayTuple.Item1.SelectedHourEntryModel?.HourType?.Name;
					TaskListAutoSuggestionbox.Text = DayTuple.Item1.SelectedHourEntryModel?.Task?.Name;
					TaskListAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.SelectedHourEntryModel?.Task?.Name;
					var taskList = DayTuple.Item1.Tasks;
					TaskListAutoSuggestionbox.DataSource = DayTuple.Item1.TaskList;
					TypeofHoursAutoSuggestionbox.DataSource = DayTuple.Item1.TypeofHoursList;

				
				    // Same rule as in the single-project branch: one task is selected, several
				    // become the dropdown source, and none hides the task box.
				    if (DayTuple.Item1.TaskList != null && DayTuple.Item1.TaskList.Count > 0)
					{
					    if (DayTuple.Item1.TaskList.Count() == 1)
					    {
					        TaskListAutoSuggestionbox.Text = DayTuple.Item1.TaskList[0].DisplayText;
					        TaskListAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.TaskList[0].DisplayText;
					        DayTuple.Item1.SelectedTask = ((TimesheetDayTaskModel)DayTuple.Item1.TaskList[0].Data);
					    }
					    else
					    {
					        TaskListAutoSuggestionbox.DataSource = DayTuple.Item1.TaskList;
					    }

					    TypeofHoursAutoSuggestionbox.DataSource = DayTuple.Item1.TypeofHoursList;
					}
					else
					{
					    TaskListAutoSuggestionbox.IsVisible = false;
					}

				    if (DayTuple.Item1.TypeofHoursList is { Count: > 0 })
				    {
				        if (DayTuple.Item1.TypeofHoursList.Count() == 1)
				        {
				            TypeofHoursAutoSuggestionbox.Text = DayTuple.Item1.TypeofHoursList[0].DisplayText;
				            TypeofHoursAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.TypeofHoursList[0].DisplayText;
				            // The single hour type's Data is assigned to SelectedHourType.
				            DayTuple.Item1.SelectedHourType = ((TimesheetDayHoursTypeModel)DayTuple.Item1.TypeofHoursList[0].Data);
				        }
				        else
				        {
				            TypeofHoursAutoSuggestionbox.DataSource = DayTuple.Item1.TypeofHoursList;
				        }
				    }
				}
			}

		}
		#endregion

		#region Commands

		/// <summary>
		/// Each read returns a new Command. A null parameter or a negative index clears
		/// SelectedHourType. On weekly sheets SelectedItem is the hour-type model itself. On
		/// monthly sheets its string form is matched against the Id values in HourTypes.
		/// </summary>
		public Command TypeofHoursSelectedCommand
		{
			get
			{
				return new Command(selectedItem =>
				{
					var selected = (CustomPickerParams)selectedItem;

					if (selected?.SelectedIndex >= 0)
					{
						if (DayTuple.Item1.IsWeeklyTimesheet)
						{
							DayTuple.Item1.SelectedHourType =
								(TimesheetDayHoursTypeModel)selected.SelectedItem;

							if (DayTuple.Item1.SelectedHourType != null)
							{
								TypeofHoursAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.SelectedHourType.Name;
							}
						}
						else
						{
							// When HourTypes is null or empty, the monthly lookup is skipped and
							// the previous hour type stays selected.
							if (DayTuple.Item1.IsMonthlyTimesheet && DayTuple.Item1.HourTypes is { Count: > 0 })
							{
								DayTuple.Item1.SelectedHourType = DayTuple.Item1.HourTypes.Find(x => x.Id == selected.SelectedItem.ToString());
								TypeofHoursAutoSuggestionbox.Text = DayTuple.Item1.SelectedHourType.Name;
								TypeofHoursAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.SelectedHourType.Name;
							}
						}
					}
					else
					{
						DayTuple.Item1.SelectedHourType = null;
					}
				});
			}
		}

		/// <summary>
		/// The picked project is stored in the day view model before its TaskList is read. Task and
		/// hour-type sources are then reloaded and a lone task is preselected. A negative index
		/// clears the project. A null parameter changes nothing, since both comparisons against a
		/// null SelectedIndex are false.
		/// </summary>
		public Command ProjectSelectedCommand
		{
			get
			{
				return new Command(selectedItem =>
				{
					var selected = (CustomPickerParams)selectedItem;

					if (selected?.SelectedIndex >= 0)
					{
						var selectedProject = (TimesheetDayProjectModel)selected.SelectedItem;
						DayTuple.Item1.SelectedProject = selectedProject;
						ProjectListAutoSuggestionbox.Text = selectedProject.Name;
						ProjectListAutoSuggestionbox.TextboxControlBlockVm.Text = selectedProject.Name;

						if (selectedProject.TaskRequired)
						{
							TaskListAutoSuggestionbox.PlaceholderText += " *";
						}

						var taskList = DayTuple.Item1.Tasks;
						TaskListAutoSuggestionbox.DataSource = DayTuple.Item1.TaskList;
						TypeofHoursAutoSuggestionbox.DataSource = DayTuple.Item1.TypeofHoursList;
					
					
					    if (DayTuple.Item1.TaskList is { Count: > 0 })
					    {
					        if (DayTuple.Item1.TaskList.Count() == 1)
					        {
					            TaskListAutoSuggestionbox.Text = DayTuple.Item1.TaskList[0].DisplayText;
					            TaskListAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.TaskList[0].DisplayText;
					            DayTuple.Item1.SelectedTask = ((TimesheetDayTaskModel)DayTuple.Item1.TaskList[0].Data);
					        }
					        else
					        {
					            TaskListAutoSuggestionbox.DataSource = DayTuple.Item1.TaskList;
					        }

					        TypeofHoursAutoSuggestionbox.DataSource = DayTuple.Item1.TypeofHoursList;
					    }
					}
					else if (selected?.SelectedIndex < 0)
					{
						DayTuple.Item1.SelectedProject = null;
					}
				});
			}
		}

		/// <summary>
		/// The selected item is the task model itself. A negative index clears SelectedTask, and a
		/// null parameter leaves it unchanged.
		/// </summary>
		public Command TaskListSelectedCommand
		{
			get
			{
				return new Command(selectedItem =>
				{
					var selected = (CustomPickerParams)selectedItem;

					if (selected?.SelectedIndex >= 0)
					{
						DayTuple.Item1.SelectedTask =
							(TimesheetDayTaskModel)selected.SelectedItem;
						TaskListAutoSuggestionbox.Text = DayTuple.Item1.SelectedTask.Name;
						TaskListAutoSuggestionbox.TextboxControlBlockVm.Text = DayTuple.Item1.SelectedTask.Name;
					}
					else
					{
						if (selected?.SelectedIndex < 0)
						{
							DayTuple.Item1.SelectedTask = null;
						}
					}
				});
			}
		}

		/// <summary>
		/// Attach handler given to the upload block. Only a non-empty file reaches
		/// AttachmentDetails and so DocumentData; anything else returns the block to its
		/// add-attachment state.
		/// </summary>
		public Command<AttachmentModel> GetSelectedFileCommand
		{
			get
			{
				return new Command<AttachmentModel>(async attachmentData =>
				{
					if (attachmentData != null && attachmentData.File != null && attachmentData.File.Length > 0)
					{
						AttachmentDetails(attachmentData);
					}
					else
					{
						MivarexUploadBlockVm.UploadType = UploadType.AddAttachment;
					}
				});
			}
		}

		/// <summary>
		/// Drops the held attachment, so a later save skips the upload step.
		/// </summary>
		public ICommand RemoveAttachmentCommand =>
			new Command(() =>
			{
				DocumentData = null;
				MivarexUploadBlockVm.UploadType = UploadType.AddAttachment;
			});

		/// <summary>
		/// Built once and cached, unlike the other commands. A file name without any dot gets
		/// ".pdf" appended in place, so "invoice" becomes "invoice.pdf" while "scan.png" stays as
		/// it is. iOS opens the in-app preview page. Android saves and opens the file through the
		/// file service and shows a FileNotSupported alert if that throws. Other platforms do
		/// nothing.
		/// </summary>
		public Command PreviewDocumentCommand
		{
			get
			{
				return _previewDocumentCommand ?? (_previewDocumentCommand = new Command(async () =>
				{
					if (DocumentData != null)
					{
						if (DocumentData.FileName.LastIndexOf('.') < 0)
						{
							DocumentData.FileName += ".pdf";
						}
						if (_essentialsService.GetPlatform() == Microsoft.Maui.Devices.DevicePlatform.iOS)
						{
							await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(DocumentData);
						}
						
						if (_essentialsService.GetPlatform() == Microsoft.Maui.Devices.DevicePlatform.Android)
						{
							try
							{
								await _fileService.SaveAndOpenFileAsync(DocumentData.File, DocumentData.FileName);
							}
							catch
							{
								await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
							}
						}
					}
				}));
			}
		}

		/// <summary>
		/// Logs entry and exit and ignores a null result. Assigning DocumentData runs its setter,
		/// which updates the upload block.
		/// </summary>
		public void AttachmentDetails(AttachmentModel result)
		{
			Logger.Log("Entry", nameof(AttachmentDetails));
			if (result != null)
			{
				DocumentData = result;
				}
			Logger.Log("Exit", nameof(AttachmentDetails));
		}

		/// <summary>
		/// The toolkit generates the MivarexUploadBlockVm property, which the constructor assigns.
		/// </summary>
		[ObservableProperty]
		private MivarexUploadControlBlockModel mivarexUploadBlockVm;

		/// <summary>
		/// A non-empty file switches the upload block to the selected-file view with description.
		/// It shows the file name on both blocks, labels the checkbox and hooks up preview. A null
		/// value or an empty file returns the block to add-attachment.
		/// </summary>
		public AttachmentModel DocumentData
		{
			get { return _documentData; }
			set
			{
				SetProperty(ref _documentData, value);
				if (value != null && value.File != null && value.File.Length > 0)
				{
					MivarexUploadBlockVm.UploadType = UploadType.SelectedFileViewWithDescription;
					MivarexUploadBlockVm.MivarexSelectedFileBlockVm.IsPreviewAvailable = true;
					MivarexUploadBlockVm.MivarexSelectedFileBlockVm.FileName = value.FileName;
					MivarexUploadBlockVm.FileName = value.FileName;
					MivarexUploadBlockVm.MivarexSelectedFileBlockVm.Placeholder = LocalizationService.GetLocalizedString("AttachFile");
					MivarexUploadBlockVm.MivarexCheckboxBlockModelVm.CheckBoxText = LocalizationService.GetLocalizedString("IsItDescription");
					MivarexUploadBlockVm.MivarexSelectedFileBlockVm.PreviewDocumentCommand = PreviewDocumentCommand;
				}
				else
				{
					MivarexUploadBlockVm.UploadType = UploadType.AddAttachment;
				}
			}
		}

		/// <summary>
		/// Upload runs only after validation passes, and a failed upload stops the save.
		/// </summary>
		public Command SaveHoursCommand => new Command(async () =>
		{
			// The day view model does the validation and reports one error string. That string is
			// routed by comparing it with localized texts: the hour-type message goes under the
			// hour-type box, the hours-and-minutes message to HoursMinutesValidation, and anything
			// else to ValidationMessage. All three are cleared first so that only one shows.
			if (!await DayTuple.Item1.ValidateInput())
			{
				TypeofHoursAutoSuggestionbox.ValidationLabelIsVisible = false;
				HoursMinutesValidation = "";
				ValidationMessage = "";
				if (DayTuple.Item1.ValidationError == LocalizationService.GetLocalizedString("HourTypeRequired"))
				{
					TypeofHoursAutoSuggestionbox.ValidationLabelIsVisible = true;
					TypeofHoursAutoSuggestionbox.ValidationLabelText = DayTuple.Item1.ValidationError;
				}
				else if(DayTuple.Item1.ValidationError == LocalizationService.GetLocalizedString("HowManyHoursAndMinutes"))
				{
					HoursMinutesValidation = DayTuple.Item1.ValidationError;
				}
				else
				{
					ValidationMessage = DayTuple.Item1.ValidationError;
				}
				return;
			}
			if (DocumentData != null && !await UploadDocument())
			{
				return;
			}
			ValidationMessage = string.Empty;
			DayTuple.Item1.ValidationError = string.Empty;
			// Only the integer part before a dot or comma is kept, and unparsable or null text
			// counts as zero. For example, hours "2.75" with empty minutes give 2 h 0 min.
			DayTuple.Item1.SelectedDay.TotalFilledHours = new HoursModel

			{
				Hours = int.TryParse(InputHours?.Split('.', ',')[0], out var hours) ? hours : 0,
				Minutes = int.TryParse(InputMinutes?.Split('.', ',')[0], out var minutes) ? minutes : 0
			};

			// The day view model's own save command does the persisting. This popup then closes
			// with ReturData false, while cancel closes with true.
			DayTuple.Item1.SaveHoursCommand.Execute(null);
			DayTuple.Item1.IsEditMode = true;

			ReturData = false;
			IsClosePopup = true;
		});

		public Command CancelCommand => new Command(async () =>
		{
			DayTuple.Item1.ValidationError = string.Empty;
			// Cancel takes edit mode from the day view model's IsSaveVisible. It does not undo
			// selections, notes or inputs already written into the day view model.
			DayTuple.Item1.IsEditMode = DayTuple.Item1.IsSaveVisible;

			ReturData = true;
			IsClosePopup = true;
		});

		/// <summary>
		/// Forwards an attachment to the day view model's attach command. Unlike
		/// GetSelectedFileCommand, it leaves DocumentData untouched.
		/// </summary>
		public Command AttachDocumentCommand => new Command<AttachmentModel>((attachmentData) =>
		{
			DayTuple.Item1.AttachDocumentCommand.Execute(attachmentData);
		});

		/// <summary>
		/// Sends the held file, with the upload block's description and IsIt checkbox value, to the
		/// timesheet in TimesheetId. Returns the service result, or false after any exception. For
		/// token-required exceptions it returns before any error view or alert is shown.
		/// </summary>
		public async Task<bool> UploadDocument()
		{
			IsBusy = true;
			bool IsSuccess = false;
			try
			{
				if (DocumentData != null)
				{
					var attachData =
						new AttachmentModel
						{
							Description = MivarexUploadBlockVm.DocDescription,
							IsIt = MivarexUploadBlockVm.IsCheckBoxSelected,
							File = DocumentData.File,
							FileName = DocumentData.FileName,
							ContentType = DocumentData.ContentType
						};
					IsSuccess = await _timesheetService.UploadAttachmentAsync(TimesheetId, attachData);
				}

				IsBusy = false;
				return IsSuccess;
			}
			catch (CustomHttpRequestException hre)
			{
				if (await HandleTokenRequiredException(hre))
				{
					return false;
				}

				ShowErrorView(hre);
			}
			catch (Exception exception)
			{
				// Other exceptions that are not token-related are shown to the user, and the method
				// returns false below.
				if (await HandleTokenRequiredException(exception))
				{
					return false;
				}

				await ShowAlert(LocalizationService.GetLocalizedString("Error"), exception.Message);
			}

			IsBusy = false;
			return false;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Bindable flag. The save and cancel commands set ReturData, not this property.
		/// </summary>
		public bool ReturnValue
		{
			get => _returnValue;
			set
			{
				SetProperty(ref _returnValue, value);
			}
		}
		/// <summary>
		/// A public field rather than a property, so replacing it raises no change notification.
		/// Prepare sets it, and the commands and setters below read it.
		/// </summary>
		public Tuple<TimesheetDayViewModel, string> DayTuple;


		private const string UnselectedIndex = "-1";

        private Command _previewDocumentCommand;
        private AttachmentModel _documentData;
		private bool _returnValue;
		private string _selectedDate;
		private string _timesheetId;
		private string _notes;
		private string _inputHours;
		private string _inputMinutes;
		private string _validationMessage;
		private string _hoursMinutesValidation;


		//Flags
		private bool _isMonthly;
		private bool _isWeekly;
		private readonly IEssentialsService _essentialsService;
		private readonly IColors _colors;
		private readonly ISecureStorage _secureStorageService;
		private readonly IAlertService _alertService;
		private readonly IFileService _fileService;
		private readonly ITimesheetService _timesheetService;


	public string SelectedDate
		{
			get => _selectedDate;
			set => SetProperty(ref _selectedDate, value);
		}

		public string TimesheetId
		{
			get => _timesheetId;
			set => SetProperty(ref _timesheetId, value);
		}

		/// <summary>
		/// Mirrors the text into the day view model, so DayTuple must be set before Notes is
		/// assigned.
		/// </summary>
		public string Notes
		{
			get => _notes;
			set
			{
				SetProperty(ref _notes, value);
				DayTuple.Item1.Notes = Notes;
			}
		}

		/// <summary>
		/// Requires DayTuple to be set. The local value keeps exactly what was typed; only the
		/// value forwarded to the day view model is normalized.
		/// </summary>
		public string InputHours
		{
			get => _inputHours;
			set
			{
				SetProperty(ref _inputHours, value);

				// Cleared input forwards "0" to the day view model.
				if (string.IsNullOrEmpty(InputHours))
				{
					DayTuple.Item1.InputHours = "0";
					return;
				}
				// A dot or comma ends the whole hours, so "1.5" and "1,5" become "1" and "8." becomes
				// "8". Input that still fails to parse leaves the day view's last accepted value
				// untouched.
				var formatedData = InputHours.Split('.', ',')[0];
				if (!int.TryParse(formatedData, out _))
				{
					return;
				}
                DayTuple.Item1.InputHours = string.IsNullOrEmpty(formatedData) ? "0" : formatedData;
			}
		}

		/// <summary>
		/// Like InputHours, this needs DayTuple set before any assignment.
		/// </summary>
		public string InputMinutes
		{
			get => _inputMinutes;
			set
			{
				SetProperty(ref _inputMinutes, value);
				// Same rule as for hours: empty means "0", a separator ends the whole minutes ("3,0"
				// becomes "3"), and unparsable text is not forwarded.
				if (string.IsNullOrEmpty(InputMinutes))
				{
					DayTuple.Item1.InputMinutes = "0";
					return;
				}
				var formatedData = InputMinutes.Split('.', ',')[0];
				if (!int.TryParse(formatedData, out _))
				{
					return;
				}
                DayTuple.Item1.InputMinutes = string.IsNullOrEmpty(formatedData) ? "0" : formatedData;
			}
		}

		public string ValidationMessage { get => _validationMessage; set => SetProperty(ref _validationMessage, value); }
		public string HoursMinutesValidation { get => _hoursMinutesValidation; set => SetProperty(ref _hoursMinutesValidation, value); }

		/// <summary>
		/// Copied from the day view model in Initialize, where they choose which prefill branches
		/// run. Their changes are not pushed back.
		/// </summary>
		public bool IsMonthly
		{
			get => _isMonthly;
			set => SetProperty(ref _isMonthly, value);
		}

		public bool IsWeekly
		{
			get => _isWeekly;
			set => SetProperty(ref _isWeekly, value);
		}

		/// <summary>
		/// The toolkit generates the public ProjectListAutoSuggestionbox property from this field.
		/// Each Initialize call replaces all three boxes with new instances.
		/// </summary>
		[ObservableProperty]
		private AutoSuggestionBlockModel projectListAutoSuggestionbox;


		[ObservableProperty]
		private AutoSuggestionBlockModel taskListAutoSuggestionbox;

		[ObservableProperty]
		private AutoSuggestionBlockModel typeofHoursAutoSuggestionbox;
    }
		#endregion
}
