/*
 * Bindable view data for one restaurant's occupancy chart: its name, its type, the dining and
 * service percentages and a colour for each. Every setter stores the value and then raises
 * PropertyChanged under a literal name. Each assignment therefore refreshes bindings, even when
 * the value did not change.
 */
using Prism.Mvvm;

namespace jalvoVan.Models
{
    public class RestaurantGraphModel : BindableBase
    {
        private string _restaurantName;
        public string RestaurantName
        {
            get { return _restaurantName; }
            set
            {
                _restaurantName = value;
                // Each literal must match its property name exactly, or bound views will not
                // refresh.
                RaisePropertyChanged("RestaurantName");
            }
        }

        private string _restaurantType;
        public string RestaurantType
        {
            get { return _restaurantType; }
            set
            {
                _restaurantType = value;
                RaisePropertyChanged("RestaurantType");
            }
        }

        /// <summary>
        /// This is a plain int with no 0 to 100 clamp; a value such as 130 is stored as given.
        /// </summary>
        private int _diningPercentage;
        public int DiningPercentage
        {
            get { return _diningPercentage; }
            set
            {
                _diningPercentage = value;
                RaisePropertyChanged("DiningPercentage");
            }
        }

        /// <summary>
        /// Like DiningPercentage, this value is not checked against the other percentage, so the
        /// two need not add up to any total.
        /// </summary>
        private int _servicePercentage;
        public int ServicePercentage
        {
            get { return _servicePercentage; }
            set
            {
                _servicePercentage = value;
                RaisePropertyChanged("ServicePercentage");
            }
        }

        /// <summary>
        /// Colours are kept as strings here, unlike GraphModel, which uses a Xamarin.Forms Color.
        /// </summary>
        private string _diningColor;
        public string DiningColor
        {
            get { return _diningColor; }
            set
            {
                _diningColor = value;
                RaisePropertyChanged("DiningColor");
            }
        }

        private string _serviceColor;
        public string ServiceColor
        {
            get { return _serviceColor; }
            set
            {
                _serviceColor = value;
                RaisePropertyChanged("ServiceColor");
            }
        }
    }
}
