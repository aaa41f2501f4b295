/*
 * Holds two UI models for commute settings. A list row extends the commute record with a shimmer
 * flag and day-summary text. A day chip has a name, colours, selection and enabled state, and each
 * of these notifies PropertyChanged on every set, so code can restyle a chip in place.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class CommuteSettingsListModel : UserCommuteModel
	{
		public bool ShowShimmer { get; set; } = false;
		/// <summary>
		/// Has no JsonProperty, so with default Newtonsoft settings it round-trips under the key
		/// Days.
		/// </summary>
		public string Days { get; set; }
	}

	public class DaysModel:BindableBase
	{
		private string _name;
		private Color _backgroundColor;
		private Color _borderColor;
		private Color _textColor;
		private bool _isSelected;
		private bool _dayEnabled;

		public bool DayEnabled
		{
			get
			{
				return _dayEnabled;
			}
			set
			{
				_dayEnabled = value;
				RaisePropertyChanged("DayEnabled");
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				RaisePropertyChanged("Name");
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				_backgroundColor = value;
				RaisePropertyChanged("BackgroundColor");
			}
		}

		public Color BorderColor
		{
			get
			{
				return _borderColor;
			}
			set
			{
				_borderColor = value;
				RaisePropertyChanged("BorderColor");
			}
		}

		public Color TextColor
		{
			get
			{
				return _textColor;
			}
			set
			{
				_textColor = value;
				RaisePropertyChanged("TextColor");
			}
		}

		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				_isSelected = value;
				RaisePropertyChanged("IsSelected");
			}
		}
	}
}
