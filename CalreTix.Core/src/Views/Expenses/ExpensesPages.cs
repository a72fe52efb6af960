using CalreTix.Core.ViewModels.Expenses;

namespace CalreTix.Core.Views.Expenses;

// The page of each routed view model; BasePage does the work.

public class ExpenseAddPage(ExpenseAddViewModel viewModel) : BasePage(viewModel);

public class ExpenseDetailsPage(ExpenseDetailsViewModel viewModel) : BasePage(viewModel);

public class ExpenseFilterPage(ExpenseFilterViewModel viewModel) : BasePage(viewModel);

public class ExpensesHomePage(ExpensesHomeViewModel viewModel) : BasePage(viewModel);

