/*
 * Holds one light button's id, label, selection flag and colors, and raises a change notification
 * whenever a value actually changes. The flag and each color pass through two layers. The public
 * property compares and forwards to a private property, which stores the plain field and raises
 * notifications for both the public name and its own name. The public setter then raises the
 * public name once more.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace jalvoVan.Core.Models
{
    public class LightButtons : BindableBase
    {
        /// <summary>
        /// Name starts as an empty string rather than null.
        /// </summary>
        string _name = "";
        int _id;
        public int Id
        {
            get => _id;
            set
            {
                if (_id == value)
                    return;

                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;

                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        Color bgColor;
        private Color _bgColor
        {
            get => bgColor;
            set
            {
                if (bgColor == value)
                    return;

                bgColor = value;
                OnPropertyChanged(nameof(BgColor));
                OnPropertyChanged(nameof(_bgColor));
            }
        }

        /// <summary>
        /// Trace: setting BgColor from white to red finds the two unequal. The private setter
        /// stores red and raises BgColor and _bgColor, then this setter raises BgColor again.
        /// Setting red a second time returns at the first check with no notifications.
        /// </summary>
        public Color BgColor
        {
            get { return _bgColor; }
            set
            {
                if (BgColor == value)
                    return;

                _bgColor = value;
                RaisePropertyChanged("BgColor");
            }
        }

        bool isSelected;
        private bool _isSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                    return;

                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                OnPropertyChanged(nameof(_isSelected));
            }
        }

        /// <summary>
        /// Follows the same two-layer path as BgColor, so a real change raises IsSelected from both
        /// setters and _isSelected once.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (IsSelected == value)
                    return;

                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        Color borderColor;
        private Color _borderColor
        {
            get => borderColor;
            set
            {
                if (borderColor == value)
                    return;

                borderColor = value;
                OnPropertyChanged(nameof(BorderColor));
                OnPropertyChanged(nameof(_borderColor));
            }
        }

        /// <summary>
        /// BorderColor and TextColor repeat the BgColor pattern over their own private properties
        /// and fields.
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                if (BorderColor == value)
                    return;

                _borderColor = value;
                RaisePropertyChanged("BorderColor");
            }
        }

        Color textColor;
        private Color _textColor
        {
            get => textColor;
            set
            {
                if (textColor == value)
                    return;

                textColor = value;
                OnPropertyChanged(nameof(TextColor));
                OnPropertyChanged(nameof(_textColor));
            }
        }

        public Color TextColor
        {
            get { return _textColor; }
            set
            {
                if (TextColor == value)
                    return;

                _textColor = value;
                RaisePropertyChanged("TextColor");
            }
        }
    }
}
