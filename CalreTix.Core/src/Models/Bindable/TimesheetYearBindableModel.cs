/*
 * Groups one year's timesheets for a contract. Assigning TimePeriodItem sorts that year's
 * timesheets newest first according to TimesheetPeriod and rebuilds Timesheets with a new
 * TimesheetItemBindableModel for each, passing along ContractItem, the year and the period. Those
 * values are read at that moment, so ContractItem and TimesheetPeriod need to be set before
 * TimePeriodItem, and later changes to them don't reach existing items. TimesheetCommand forwards
 * a tapped item to SelectedTimesheetCommand.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CalreTix.BusinessLogic.Models.Timesheets.ContractTimesheets;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.Models.Bindable
{
    public class TimesheetYearBindableModel : BindableBaseModel
    {
        private ContractItemBindableModel _contractItem;
        private TimesheetsTimePeriodModel _timePeriodItem;
        private string _timesheetPeriod;

        public ContractItemBindableModel ContractItem
        {
            get => _contractItem;
            set => SetProperty(ref _contractItem, value);
        }

        public ILocalizationService LocalizationService { get; private set; }
        public IColors Colors { get; private set; }

        public ObservableCollection<TimesheetItemBindableModel> Timesheets { get; } =
            new ObservableCollection<TimesheetItemBindableModel>();

        public TimesheetYearBindableModel(ILocalizationService localizationService, IColors colors)
        {
            LocalizationService = localizationService;
            Colors = colors;
        }

        public TimesheetsTimePeriodModel TimePeriodItem
        {
            get => _timePeriodItem;
            set
            {
                SetProperty(ref _timePeriodItem, value);
                RaisePropertyChanged(nameof(Year));

                // Any period other than monthly or weekly keeps the order the model gives.
                var timesheets = value.Timesheets.ToList();

                if (TimesheetPeriod == "monthly")
                {
                    // Sorting parses Month as a number, so 12 comes before 9; a text sort would
                    // put 9 first.
                    timesheets = value.Timesheets.OrderByDescending(t => int.Parse(t.Month)).ToList();
                }

                if (TimesheetPeriod == "weekly")
                {
                    // Sorting by parsed date, because dd-MM-yyyy text doesn't sort
                    // chronologically; a malformed StartDate throws FormatException.
                    timesheets = value.Timesheets.OrderByDescending(t => DateTime.ParseExact(t.StartDate,
                        "dd-MM-yyyy", null)).ToList();
                }

                // Refilled in place because the property is get-only; bound lists see a Reset and
                // then one Add per item.
                Timesheets.Clear();

                foreach (var timesheet in timesheets)
                {
                    Timesheets.Add(new TimesheetItemBindableModel(LocalizationService, Colors)
                    {
                        ContractItem = ContractItem,
                        Year = TimePeriodItem.Year,
                        TimesheetItem = timesheet,
                        Period = TimesheetPeriod
                    });
                }
            }
        }

        public string TimesheetPeriod
        {
            get => _timesheetPeriod;
            set => SetProperty(ref _timesheetPeriod, value);
        }

        /// <summary>
        /// Reads TimePeriodItem without a null check, so it must be set before a view reads this.
        /// </summary>
        public string Year => $"{TimePeriodItem.Year}";

        public Command<TimesheetItemBindableModel> SelectedTimesheetCommand { get; set; }

        private Command<TimesheetItemBindableModel> _timesheetCommand;

        /// <summary>
        /// Created once on first read and reused; it looks up SelectedTimesheetCommand only when
        /// executed, so that command can be assigned after binding, and while it is null a tap does
        /// nothing.
        /// </summary>
        public Command<TimesheetItemBindableModel> TimesheetCommand => _timesheetCommand ??
                                                                       (_timesheetCommand =
                                                                           new Command<TimesheetItemBindableModel>(
                                                                               (TimesheetItemBindableModel
                                                                                   timesheet) =>
                                                                               {
                                                                                   SelectedTimesheetCommand?.Execute(
                                                                                       timesheet);
                                                                               }));
    }
}
