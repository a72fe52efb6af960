/*
 * Builds the block model that renders one onboarding field, picking the concrete block class from
 * the field's Type string. The services it needs are injected into this factory once, and each
 * branch passes on only those its block's constructor takes. The caller always receives the block
 * typed as BaseBlockModel.
 */
using System;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Services.Interfaces;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.Core.ViewModels.Onboarding.Handler.Factory;

/// <summary>
/// Keeps the injected services so that each CreateField call can pass them on without the caller
/// having to supply them.
/// </summary>
public class FieldFactory
{
    private readonly IColors _colors;
    private readonly ILocalizationService LocalizationService;
    private readonly ILogger Logger;
    private readonly IEssentialsService EssentialsService;
    private readonly IAlertService AlertService;
    private readonly Microsoft.Maui.Storage.ISecureStorage SecureStorageService;
    private readonly INavigationService NavigationService;

    public FieldFactory(IColors colors, IEssentialsService essentialsService, IAlertService alertService,Microsoft.Maui.Storage.ISecureStorage secureStorage, INavigationService navigationService, ILocalizationService localizationService, ILogger logger)
    {
        _colors = colors;
        LocalizationService = localizationService;
        Logger = logger;
        EssentialsService = essentialsService;
        AlertService = alertService;
        SecureStorageService = secureStorage;
        NavigationService = navigationService;
    }

    /// <summary>
    /// Maps the field's Type name to a ControlTypes value and returns a new block for it. Only the
    /// default branch copies the field model's data onto the block.
    /// </summary>
    public BaseBlockModel CreateField(FieldModel fieldModel, string windowType)
    {
        BaseBlockModel field = null;
        // Enum.Parse is case-sensitive and throws for a null Type or a name that is not a
        // ControlTypes member, so such input never reaches the default branch. A numeric string
        // such as "99" parses even without a matching member and falls through to the default.
        ControlTypes controlType = (ControlTypes)Enum.Parse(typeof(ControlTypes), fieldModel.Type);

        switch (controlType)
        {
            case ControlTypes.Textbox:                
                field = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger);                
                break;
            case ControlTypes.StaticTextbox:
                field = new DynamicLabelBlockModel(_colors, LocalizationService, Logger);
                break;
            case ControlTypes.DatePicker:
                field = new MivarexDatePickerBlockModel(LocalizationService, Logger);
                break;
            // MessageBox, Label and Dropdown each produce a plain BaseBlockModel that gets only
            // the localization and logging services.
            case ControlTypes.MessageBox:
                field = new BaseBlockModel(LocalizationService, Logger);
                break;
            case ControlTypes.Label:
                field = new BaseBlockModel(LocalizationService, Logger);
                break;
            case ControlTypes.Dropdown:
                field = new BaseBlockModel(LocalizationService, Logger);
                break;
            case ControlTypes.Button:
                field = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger);
                break;
            case ControlTypes.RadioButton:
                field = new MivarexRadioButtonGroupBlockModel(_colors, null, NavigationService, LocalizationService, Logger);
                break;
            // Image is built with the same label block class as StaticTextbox.
            case ControlTypes.Image:
                field = new DynamicLabelBlockModel(_colors, LocalizationService, Logger);
                break;
            case ControlTypes.Upload:
                field = new MivarexUploadControlBlockModel(EssentialsService, _colors, AlertService, SecureStorageService, NavigationService, null, LocalizationService, Logger);
                break;
            case ControlTypes.CardView:
                field = new DynamicCardViewBlockModel(_colors, LocalizationService, Logger);
                break;
            case ControlTypes.DividerView:
                field = new DividerBlockModel(LocalizationService, Logger);
                break;
            default:
                // Fallback for enum values that have no case of their own. The block is filled
                // from the field model and told which window it belongs to. A field whose ResId
                // equals BtnAddMore starts hidden whatever its IsVisible flag says.
                field = new BaseBlockModel(LocalizationService, Logger)
                {
                    Item = fieldModel,
                    WindowType = windowType,
                    IsVisible = fieldModel.ResId == BtnAddMore ? false : fieldModel.IsVisible,
                    IsEditable = fieldModel.IsEditable
                };
                break;
        }

        return field;
    }
}
