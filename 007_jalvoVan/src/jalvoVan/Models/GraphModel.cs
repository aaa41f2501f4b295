/*
 * Holds one bar or slice of a chart for binding: a caption, a text form of the value, the numeric
 * value and a Xamarin.Forms colour. Each setter stores the value and then raises PropertyChanged
 * under a literal name. Bound views therefore refresh on every assignment, even when the value has
 * not changed.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace jalvoVan.Models
{
    public class GraphModel : BindableBase
    {
        private string _graphLabel;
        private string _graphValueLabel;
        private double _graphValue;
        private Color _graphColor;

        public string GraphLabel
        {
            get { return _graphLabel; }
            set
            {
                _graphLabel = value;
                // The literal must match the property name exactly, or bound views will not
                // update.
                RaisePropertyChanged("GraphLabel");
            }
        }

        public string GraphValueLabel
        {
            get { return _graphValueLabel; }
            set
            {
                _graphValueLabel = value;
                RaisePropertyChanged("GraphValueLabel");
            }
        }

        /// <summary>
        /// No range or sign check is made here; any double is stored as given.
        /// </summary>
        public double GraphValue
        {
            get { return _graphValue; }
            set
            {
                _graphValue = value;
                RaisePropertyChanged("GraphValue");
            }
        }

        public Color GraphColor
        {
            get { return _graphColor; }
            set
            {
                _graphColor = value;
                RaisePropertyChanged("GraphColor");
            }
        }
    }
}
