using Prism.Mvvm;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Event grid.
    /// </summary>
    public sealed class EventGrid : BindableBase
    {
        /// <summary>
        /// The date.
        /// </summary>
        private string _date = string.Empty;
        /// <summary>
        /// The time slot.
        /// </summary>
        private string _timeSlot = string.Empty;
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public string Date
        {
            get => _date;
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one. Both fields start as empty strings, not null.
            set => SetProperty(ref _date, value);
        }
        /// <summary>
        /// Gets or sets the time slot.
        /// </summary>
        /// <value>The time slot.</value>
        public string TimeSlot 
        {
            get => _timeSlot;
            set => SetProperty(ref _timeSlot, value);
        }
    }
}
