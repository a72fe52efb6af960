using CalreTix.Core.ViewModels.Holidays;

namespace CalreTix.Core.Views.Holidays;

// The page of each routed view model; BasePage does the work.

public class HolidaysPage(HolidaysViewModel viewModel) : BasePage(viewModel);

