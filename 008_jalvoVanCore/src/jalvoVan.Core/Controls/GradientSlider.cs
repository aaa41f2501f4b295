/*
 * Adds start and end colour properties to the standard slider; each raises a property-change
 * notification only when its value actually changes. Nothing in this class draws with them.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.Controls
{
    public class GradientSlider : Slider
    {
        #region [Start Color|Link]
        /// <summary>
        /// Plain backing fields rather than bindable properties, so these colours cannot be targets
        /// of XAML bindings.
        /// </summary>
        private Color _startColor = Color.FromHex("#F3D54D");

        public Color StartColor
        {
            get => _startColor;
            set
            {
                if (_startColor == value)
                {
                    return;
                }

                _startColor = value;
                OnPropertyChanged(nameof(StartColor));
            }
        }
        #endregion

        #region [End Color|Link]
        private Color _endColor = Color.FromHex("#000000");

        public Color EndColor
        {
            get => _endColor;
            set
            {
                if (_endColor == value)
                {
                    return;
                }

                _endColor = value;
                OnPropertyChanged(nameof(EndColor));
            }
        }
        #endregion
    }
}
