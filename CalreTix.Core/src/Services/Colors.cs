/*
 * Supplies the app's named colors as Color values built from hex strings. Many of them are picked
 * per theme. Each theme-dependent property asks the shared IThemes for the current app theme on
 * every read and returns one hex for Dark and another for any other theme. Nothing is cached, so a
 * read after a theme switch reflects the new theme. Expression-bodied properties return the same
 * color in every theme and build a new Color from the string on each read.
 */
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;

namespace CalreTix.Core.Services;

public class Colors : IColors
{
	/// <summary>
	/// The field is static, so it is shared by all instances: each construction replaces it, and
	/// every existing Colors object then reads through the service passed to the most recently
	/// constructed one.
	/// </summary>
	static IThemes _themes;
	public Colors(IThemes themes)
	{
		_themes=themes;
	}
	public Color PrimaryBlue
	{
		// The test is != Dark, so Light and an unspecified theme both take the first branch and
		// only Dark takes the else branch. Every theme-dependent property below uses this same
		// test.
		get { 		if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#30588F");
			else
				return Color.FromArgb("#799AC3");}
	}
	/// <summary>
	/// The light value matches PrimaryBlue, but in Dark this one switches to plain white instead of
	/// the lighter blue.
	/// </summary>
	public Color PrimaryBlueWhite
	{
		get { 		if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#30588F");
			else
				return Color.FromArgb("#FFFFFF");}
	}
	public Color SecondaryDarkBlue =>  Color.FromArgb("#4C79AF");

	/// <summary>
	/// The light value equals SecondaryDarkBlue. In Dark it takes the same lighter blue that
	/// PrimaryBlue and NavyBlueTint use.
	/// </summary>
	public Color SecondaryDarkBlueTimesheet
	{
		get
		{
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#4C79AF");
			else
				return Color.FromArgb("#799AC3");
		}
	}

	public Color TintsLightBlue =>Color.FromArgb("#D6E7FF");
	public Color TintsLightPurple => Color.FromArgb("#F3F3F8");
	/// <summary>
	/// Eight-digit hex is read by Color.FromRgba as RRGGBBAA, so the trailing 66 is alpha 0x66 =
	/// 102/255, about 40% opacity over the base blue.
	/// </summary>
	public Color PrimaryBlueDisabled => Color.FromRgba("#30588F66");
	public Color FeedbackBlue => Color.FromArgb("#223F66");

	public Color PrimaryOrange
	{
		get {
			// Dark swaps the orange for a lighter shade.
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#C25700");
			else
				return Color.FromArgb("#D18140");}
	}

	/// <summary>
	/// Returns the light-theme PrimaryOrange value in both themes. PrimaryOrangeMyJobs below
	/// instead switches to a paler orange for Dark.
	/// </summary>
	public Color PrimaryOrangeTimesheet
	{
		get
		{
			return Color.FromArgb("#C25700");
		}
	}

	public Color PrimaryOrangeMyJobs
	{
		get
		{
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#C25700");
			else
				return Color.FromArgb("#E0AB80");
		}
	}

	public Color TintsLightOrange => Color.FromArgb("#FFE8D6");
	/// <summary>
	/// The trailing 66 is the same alpha as in PrimaryBlueDisabled, here applied to the light
	/// PrimaryOrange value.
	/// </summary>
	public Color PrimaryOrangeDisabled => Color.FromRgba("#C2570066");
	public Color FeedbackOrange => Color.FromArgb("#A34900");

	public Color NavyBlueTint => Color.FromArgb("#799AC3");

	public Color PrimaryGreen=> Color.FromArgb("#5C7D70");
	public Color SecondaryGreen
	{
		get {
			// Dark returns a lighter green.
			if (_themes.GetAppTheme() != AppTheme.Dark)
			     return Color.FromArgb("#438080");
			else
			     return Color.FromArgb("#859D94");}
}
	public Color TintsLightGreen => Color.FromArgb("#D8E7E1");
	public Color FeedbackGreen => Color.FromArgb("#4A6F60");

	public Color SecondaryDarkRed => Color.FromArgb("#9D323D");
	public Color TintsLightRed => Color.FromArgb("#FFD6DA");
	public Color RejectLightRed => Color.FromArgb("#FBDBDF");


	/// <summary>
	/// In Dark this text color turns white while White below turns #282A32, so the two swap values
	/// between themes.
	/// </summary>
	public Color PrimaryBlack
	{

		get
		{

			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#282A32");
			else
				return Color.FromArgb("#FFFFFF");
		}
	}
	public Color Black
	{

		get
		{

			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#000000");
			else
				return Color.FromArgb("#C9CACC");
		}
	}
	
	/// <summary>
	/// Same light value as Black, but in Dark it goes fully white rather than the light grey Black
	/// uses.
	/// </summary>
	public Color BlackWhite
	{

		get
		{

			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#000000");
			else
				return Color.FromArgb("#FFFFFF");
		}
	}
	public Color DarkGrey
	{
		get
		{

			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#67696F");
			else
				return Color.FromArgb("#C9CACC");
		}
	}

	/// <summary>
	/// Same light grey as DarkGrey75PDark. The two differ only in Dark: #C9CACC here, #939498
	/// there.
	/// </summary>
	public Color DarkGrey75P {
		get
		{

			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#5E5F65");
			else
				return Color.FromArgb("#C9CACC");
		}
	}

	public Color DarkGrey75PDark
	{
		get
		{

			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#5E5F65");
			else
				return Color.FromArgb("#939498");
		}
	}

	public Color Grey => Color.FromArgb("#ABABAB");

	public Color Grey25P => Color.FromArgb("#C9CACC");
	/// <summary>
	/// Unlike DarkGrey, which lightens in Dark, this one goes to a darker grey in Dark.
	/// </summary>
	public Color Gray75
	{
		get
		{
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#67696F");
			else
				return Color.FromArgb("#5E5F65");
		}
	}
	public Color LightGrey => Color.FromArgb("#D8D8D8");

	public Color MediumGrey => Color.FromArgb("#4D4F58");
	public Color LightestGrey => Color.FromArgb("#EFEFEF");

    /// <summary>
    /// Mirror of PrimaryBlack: white for the light theme and #282A32 for Dark.
    /// </summary>
    public Color White
    {
        get
        {

            if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#FFFFFF");
			else
				return Color.FromArgb("#282A32");
        }
    }

    public Color WhiteGrey
    {
        get
        {

            if (_themes.GetAppTheme() != AppTheme.Dark)
                return Color.FromArgb("#C8C8C8");
            else
                return Color.FromArgb("#282A32");
        }
    }

	/// <summary>
	/// Fixed white for places that stay white in both themes, unlike White above.
	/// </summary>
	public Color WhiteColor
	{
		get
		{
            return Color.FromArgb("#FFFFFF");
        }
    }

    public Color BlackGreyWhite
	{
		get
		{

			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#282A32");
			else
				return Color.FromArgb("#FFFFFF");
		}
	}

	/// <summary>
	/// Read by FromRgba, so the trailing 66 is the alpha of the white.
	/// </summary>
	public Color WhiteDisabled =>Color.FromRgba("#FFFFFF66");

	public Color TextFieldBorderGray => Color.FromArgb("#979797");
	public Color TextFieldHintGray => Color.FromArgb("#C4C4C4");
	public Color TextFieldDisabledGray => Color.FromArgb("#E5E5E5");

	public Color ApprovedCell
	{
		get {
			// The light value equals PrimaryGreen and ApprovedCellToast. Only this property
			// lightens for Dark.
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#5C7D70");
			else
				return Color.FromArgb("#ADBEB7");}
	 }
	    public Color ApprovedCellToast => Color.FromArgb("#5C7D70");
	    public Color Onbobardlightgraytextcolor => Color.FromArgb("#7E7F84");

	    public Color LightGreyColor => Color.FromArgb("#F4F3F8");
	    public Color GreyDisabledColor => Color.FromArgb("#B3B4B7");

	public Color GreyDisabledColorTimesheet
	{
		get
		{
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#B3B4B7");
			else
				return Color.FromArgb("#8D8E93");
		}
	}

	public Color BgColor
	{
		get
		{

			// The dark background here is near-black #010101, not the #282A32 that White returns
			// in Dark.
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#FFFFFF");
			else
				return Color.FromArgb("#010101");
		}
	}



	public Color SearchJobBtnDisabledColor => Color.FromArgb("#67696F");

    public Color WhiteLight1
    {
        get
        {

            if (_themes.GetAppTheme() != AppTheme.Dark)
                return Color.FromArgb("#ffffff");
            else
                return Color.FromArgb("#C9CACC");
        }
    }

    public Color HourBackground
    {

        get
        {

            if (_themes.GetAppTheme() != AppTheme.Dark)
                return Color.FromArgb("#EFEFEF");
            else
                return Color.FromArgb("#C9CACC");
        }
    }
	public Color DateColor => Color.FromArgb("#5E5F65");

    /// <summary>
    /// The start and end of this gradient hold the same hex.
    /// </summary>
    public Color NavyBlueToNavyGreenGradientStart => Color.FromArgb("#6F8F82");
    public Color NavyBlueToNavyGreenGradientEnd => Color.FromArgb("#6F8F82");
    public Color NavyBlueGradientStart
    {
        get
        {

            // The light value equals NavyBlueGradientStart1, TimesheetBlue and
            // MonthlyTimesheetBlue. Dark takes the lighter blue.
            if (_themes.GetAppTheme() != AppTheme.Dark)
                return Color.FromArgb("#386097");
            else
                return Color.FromArgb("#799AC3");
        }
    }
    public Color NavyBlueGradientStart1 => Color.FromArgb("#386097");
    public Color NavyGreenGradientStart => Color.FromArgb("#5C7D70");

    public Color NavyGreenGradientEnd => Color.FromArgb("#849D93");

    public Color DarkNavyGreenToNavyBlueGradientStart => Color.FromArgb("#466EA5");
    public Color LightError
    {
        get
        {

            // The light value equals SecondaryDarkRed. Dark uses a softened red.
            if (_themes.GetAppTheme() != AppTheme.Dark)
                return Color.FromArgb("#9D323D");
            else
                return Color.FromArgb("#CE989E");
        }
    }
    public Color ErrorRed => Color.FromArgb("#B3261E");

    public Color Black100 => Color.FromArgb("#282A32");

	/// <summary>
	/// The light value equals Black100 and PrimaryBlackResume, which stay fixed. This one lightens
	/// for Dark.
	/// </summary>
	public Color Black100MyJobs
	{
		get
		{

			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#282A32");
			else
				return Color.FromArgb("#C9CACC");
		}
	}

	public Color PrimaryBlackResume => Color.FromArgb("#282A32");
	
	public Color BlackTimesheetDay => Color.FromArgb("#000000");

	public Color TimesheetDetailHourBackground => Color.FromArgb("#386097");
    public Color TimesheetDetailHourBackgroundDisabled => Color.FromArgb("#C9CACC");

	public Color Transparent => Color.FromArgb("#FFFFFF");

	public Color TimesheetBlue => Color.FromArgb("#386097");
	public Color TimesheetDayNumberEnabledColor
	{
		get
		{
			// In Dark the enabled number uses #282A32, while the disabled one below uses #67696F.
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#5E5F65");
			else
				return Color.FromArgb("#282A32");
		}
	}
	public Color TimesheetDayNumberDisabledColor
	{
		get
		{
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#B3B4B7");
			else
				return Color.FromArgb("#67696F");
		}
	}


	//Monthly Timesheet
	public Color GreyColor
	{
		get
		{
			// The light value is the same pale blue as TimesheetWeeklyBlue. Dark returns pure
			// black.
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#D2DDEB");
			else
				return Color.FromArgb("#000000");
		}
	}


	public Color MonthlyTimesheetDetailHourBackground
	{
		get
		{
			// In Dark this goes fully white, and the disabled variant below goes to light grey.
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#EFEFEF");
			else
				return Color.FromArgb("#FFFFFF");
		}
	}

	public Color MonthlyTimesheetDetailHourBackgroundDisabled
	{
		get
		{
			if (_themes.GetAppTheme() != AppTheme.Dark)
				return Color.FromArgb("#FFFFFF");
			else
				return Color.FromArgb("#C9CACC");
		}
	}

	/// <summary>
	/// Fully qualified because inside this class the bare name Colors refers to this type, not the
	/// graphics library's Colors.
	/// </summary>
	public Color MonthlyTransparent => Microsoft.Maui.Graphics.Colors.Transparent;

	public Color MonthlyTimesheetBlue => Color.FromArgb("#386097");

	
	/// <summary>
	/// Fixed in both themes and equal to GreyColor's light value.
	/// </summary>
	public Color TimesheetWeeklyBlue => Color.FromArgb("#D2DDEB");
}
