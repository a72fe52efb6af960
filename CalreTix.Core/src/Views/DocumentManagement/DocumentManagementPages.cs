using CalreTix.Core.ViewModels.DocumentManagement;

namespace CalreTix.Core.Views.DocumentManagement;

// The page of each routed view model; BasePage does the work.

public class DocumentCategoryPage(DocumentCategoryViewModel viewModel) : BasePage(viewModel);

public class DocumentPreviewPage(DocumentPreviewViewModel viewModel) : BasePage(viewModel);

public class DocumentTypePage(DocumentTypeViewModel viewModel) : BasePage(viewModel);

public class UploadDocumentPage(UploadDocumentViewModel viewModel) : BasePage(viewModel);

