/*
 * A nudge step whose layout flags follow its Type: assigning Type sets IsImageFirst and
 * IsSecondImageVisible. Each bindable property raises PropertyChanged only when its value really
 * changes. Header, Description, DisplayOrder, ButtonsDisplay and SvgImagePath are plain
 * auto-properties that raise no notification, so changing them after binding does not refresh a
 * view.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalreTix.BusinessLogic.Models.SmartNudges
{
    /// <summary>
    /// A bindable nudge step. It implements INotifyPropertyChanged, so binding systems that
    /// check for that interface will subscribe.
    /// </summary>
    public class SmartNudgeStep : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, so a step puts its image first until Type says otherwise; the header also
        /// starts visible.
        /// </summary>
        private bool _isImagefirstOrder = true;
        private int _type;
        private bool _isHeaderVisible = true;
        private string _image;
        private bool _isSecondImageVisible = false;
        private bool _isSelectedNudge = false;

        public int DisplayOrder { get; set; }

        public int ButtonsDisplay { get; set; }

        public string? SvgImagePath { get; set; } 

        public event PropertyChangedEventHandler PropertyChanged;

        public int Type
        {
            get => _type;
            // Type picks a layout: 1 turns image-first on and hides the second image, 2 turns
            // image-first off and shows the second image, and 3 turns both off; any other value
            // leaves both flags as they were. The flag notifications fire before the Type
            // notification.
            set
            {
                // Because _type starts at 0, assigning 0 does nothing, and assigning 1 to a new
                // step raises only Type, since both flags already hold the type-1 values.
                if (_type != value)
                {
                    _type = value;
                    if(_type == 1)
                    {
                        IsImageFirst = true;
                        IsSecondImageVisible = false;
                    }
                    else if (_type == 2)
                    {
                        IsImageFirst = false;
                        IsSecondImageVisible = true;
                    }
                    else if (_type == 3)
                    {
                        IsImageFirst = false;
                        IsSecondImageVisible = false;
                    }
                    OnPropertyChanged();
                }
            }
        }

        public string Image
        {
            get => _image;
            set
            {
                if (_image != value)
                {
                    _image = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsImageFirst
        {
            get => _isImagefirstOrder;
            set
            {
                if (_isImagefirstOrder != value)
                {
                    _isImagefirstOrder = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsSecondImageVisible
        {
            get => _isSecondImageVisible;
            set
            {
                if (_isSecondImageVisible != value)
                {
                    _isSecondImageVisible = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsHeaderVisible
        {
            get => _isHeaderVisible;
            set
            {
                if (_isHeaderVisible != value)
                {
                    _isHeaderVisible = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Header { get; set; }

        public string Description { get; set; }

        public bool IsSelectedNudge
        {
            get => _isSelectedNudge;
            set
            {
                if (_isSelectedNudge != value)
                {
                    _isSelectedNudge = value;
                    OnPropertyChanged();
                }
            }
        }
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
