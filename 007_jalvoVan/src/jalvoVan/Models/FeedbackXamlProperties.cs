/*
 * Supplies a bindable selection flag that FeedbackEntity inherits, so a view can mark an item as
 * chosen.
 */
using Prism.Mvvm;

namespace jalvoVan.Models
{
    public class FeedbackXamlProperties : BindableBase
    {
        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The notification fires on every assignment, even when the value is unchanged.
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
