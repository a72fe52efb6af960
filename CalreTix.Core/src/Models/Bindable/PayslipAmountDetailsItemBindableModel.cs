/*
 * Presents one payslip amount line with formatted amount, price and quantity texts, plus an
 * expandable explanation whose background color and arrow rotation follow the expanded state.
 */
namespace CalreTix.Core.Models.Bindable;

using CalreTix.BusinessLogic.Models.Payslips.PayslipDetails;
using CalreTix.Core.Helpers;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Windows.Input;

public class PayslipAmountDetailsItemBindableModel : BindableBaseModel
{
    private PayslipAmountDetailsModel _detailsItem;
    private readonly IColors _colors;
    private bool _isExpanded;
    private Color _expandedColor;
    private bool _isBorderVisible = true;
    private string _rotation = "0";

    /// <summary>
    /// The IColors instance supplies the White and TintsLightPurple colors used for the expanded
    /// state.
    /// </summary>
    public PayslipAmountDetailsItemBindableModel(IColors colors)
    {
        _colors = colors;
    }

    public PayslipAmountDetailsModel DetailsItem
    {
        get => _detailsItem;
        set
        {
            SetProperty(ref _detailsItem, value);
        }
    }

    public string Name => DetailsItem.Name;
    /// <summary>
    /// DetailsItem and its TotalAmount must be non-null here, and its Explanation must be non-null
    /// for the price, quantity and description texts; the currency code is passed through
    /// Currency.GetConvertedCurrency.
    /// </summary>
    public string AmountWithCurrency => $"{DetailsItem.TotalAmount.Value} {Currency.GetConvertedCurrency(DetailsItem.TotalAmount.Currency)}";
    public string PriceWithCurrency => $"{DetailsItem.Explanation.Price.Value} {Currency.GetConvertedCurrency(DetailsItem.Explanation.Price.Currency)}";
    public string Quantity => $"{DetailsItem.Explanation.Quantity}";
    public string Description => DetailsItem.Explanation.Description ?? "";
    /// <summary>
    /// Each read of ToggleWithheld creates a new Command that flips IsExpanded.
    /// </summary>
    public ICommand ToggleWithheld => new Command(() =>
    {
        IsExpanded = !IsExpanded;
    });

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            // Items without an Explanation ignore the assignment. Color and rotation are picked
            // from the state before the change, so toggling from collapsed gives TintsLightPurple
            // and "90", and toggling back gives White and "0".
            if(DetailsItem.Explanation != null)
            {
                ExpandedColor = _isExpanded ? _colors.White : _colors.TintsLightPurple;
                RotationExpand = _isExpanded ? "0" : "90";
                SetProperty(ref _isExpanded, value);
            }
        }
    }

    public bool IsBorderVisible
    {
        get => _isBorderVisible; 
        set => SetProperty(ref _isBorderVisible, value);
    }

    public Color ExpandedColor 
    { 
        get
        {
            // Defaults lazily to White on the first read.
            if (_expandedColor == null)
                _expandedColor = _colors.White;
            return _expandedColor;
        }
        set
        {
            SetProperty(ref _expandedColor, value);
        }
    }
    public string RotationExpand 
    { 
        get => _rotation;
        set
        {
            SetProperty(ref _rotation, value);
        }
    } 

}
