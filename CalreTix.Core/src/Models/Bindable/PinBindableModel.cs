/*
 * Provides one bindable active flag per PIN node, and a plain Text and Index pair with no change
 * notification.
 */
namespace CalreTix.Core.Models.Bindable
{
    using System;

    public class PinNodeBindableModel : BindableBaseModel
    {
        private bool _isActive;
        public bool IsActive
        {
            get => _isActive; 
            set => SetProperty(ref _isActive, value);
        }
    }

    public class PinDataModel
    {
        public string Text { get; set; }
        public int Index { get; set; }
    }
}
