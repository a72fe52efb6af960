/*
 * Declares read-only Color getters, one per named shade, grouped by comments into blues, oranges,
 * greens, reds, blacks and greys, whites, common control colours, gradients, errors and
 * screen-specific sets. Because it has only getters, consumers read colours and never set them.
 * SelectedFileViewControlBlockModel reads PrimaryBlue and BgColor once in its constructor and
 * copies them into its own properties, so later changes in what these getters return do not update
 * an existing block.
 */
using Microsoft.Maui.Graphics;

namespace CalreTix.Core.Services.Interfaces
{
    public interface IColors
    {
        /// <summary>
        /// Used by SelectedFileViewControlBlockModel as the initial file-name text colour.
        /// </summary>
        Color PrimaryBlue { get; }
        Color PrimaryBlueWhite { get; }
        Color SecondaryDarkBlue { get; }
        Color TintsLightBlue { get; }
        Color TintsLightPurple { get; }
        Color PrimaryBlueDisabled { get; }
        Color FeedbackBlue { get; }
        Color WhiteColor { get; }
        Color SecondaryDarkBlueTimesheet { get; }

        // Common Orange  Color
        Color PrimaryOrange { get;  }
        /// <summary>
        /// The Timesheet and MyJobs variants are separate members from PrimaryOrange, so an
        /// implementation may give each screen its own shade.
        /// </summary>
        Color PrimaryOrangeTimesheet { get; }
        Color PrimaryOrangeMyJobs { get; }

        Color TintsLightOrange { get; }
        Color PrimaryOrangeDisabled { get; }
        Color FeedbackOrange { get; }
        Color NavyBlueTint { get; }


        // Common Dark Green Color
        Color PrimaryGreen { get; }
        Color SecondaryGreen { get; }
        Color TintsLightGreen { get; }
        Color FeedbackGreen { get; }

        // Common Red Color
        Color SecondaryDarkRed { get; }
        Color TintsLightRed { get; }
        Color RejectLightRed { get; }

        //Black Color
        Color PrimaryBlack { get; }
        Color Black { get; }
        Color BlackWhite { get; }
        Color DarkGrey { get; }
        Color DarkGrey75P { get; }
        Color DarkGrey75PDark { get; }
        Color Grey { get; }
        Color Grey25P { get; }
        Color Gray75 { get; }
        Color LightGrey { get; }
        Color MediumGrey { get; }
        Color LightestGrey { get; }

        //White Color
        Color White { get; }
        Color WhiteGrey { get; }
        Color BlackGreyWhite { get; }
        Color WhiteDisabled { get; }

        //Common Color
        Color TextFieldBorderGray { get; }
        Color TextFieldHintGray { get; }
        Color TextFieldDisabledGray { get; }
        Color ApprovedCell { get; }
        Color ApprovedCellToast { get; }
        Color Onbobardlightgraytextcolor { get; }
        Color LightGreyColor { get; }
        Color GreyColor { get; }
        Color GreyDisabledColor { get; }
        Color GreyDisabledColorTimesheet { get; }
        /// <summary>
        /// Used as the initial layout background of SelectedFileViewControlBlockModel.
        /// </summary>
        Color BgColor { get; }
        Color SearchJobBtnDisabledColor { get; }
        Color WhiteLight1 { get; }
        Color HourBackground { get; }
        Color DateColor { get; }

        //Obboarding gradient color
        Color NavyBlueToNavyGreenGradientStart { get; }
        /// <summary>
        /// Most gradient entries are Start and End pairs; NavyBlueGradientStart and
        /// NavyBlueGradientStart1 are two separate start values.
        /// </summary>
        Color NavyBlueToNavyGreenGradientEnd { get; }
        Color NavyBlueGradientStart { get; }
        Color NavyBlueGradientStart1 { get; }
        Color NavyGreenGradientStart { get; }
        Color NavyGreenGradientEnd { get; }
        Color DarkNavyGreenToNavyBlueGradientStart { get; }

        //Error red color
        Color LightError { get; }
        Color ErrorRed { get; }

        // Job Search
        Color Black100 { get; }
        /// <summary>
        /// Black100MyJobs is a separate member from Black100, so the two can return different
        /// colours.
        /// </summary>
        Color Black100MyJobs { get; }

        //Resume
        Color PrimaryBlackResume { get; }

        //Timesheet
        Color BlackTimesheetDay { get; }
        Color TimesheetDetailHourBackground { get; }
        Color TimesheetDetailHourBackgroundDisabled { get; }
        /// <summary>
        /// Transparent sits in the timesheet group and MonthlyTransparent in the monthly group;
        /// they are separate members that an implementation may set differently.
        /// </summary>
        Color Transparent { get; }
        Color TimesheetBlue { get; }
        Color TimesheetDayNumberEnabledColor { get; }
        Color TimesheetDayNumberDisabledColor { get; }

        //Timesheet Monthly
        Color MonthlyTimesheetDetailHourBackground { get; }
        Color MonthlyTimesheetDetailHourBackgroundDisabled { get; }
        Color MonthlyTransparent { get; }
        Color MonthlyTimesheetBlue { get; }

        //TimesheetWeekly
        Color TimesheetWeeklyBlue { get; }


    }
}
