/*
 * Maps weather and workspace JSON. Temperature reads six float readings from short keys such as
 * day, min and morn, and Weather holds an id, main text, description and icon. WorkSpaceModel
 * wraps a floor's DeskDetails and an integer value. Each WorkSpaceDetails row pairs a workspace
 * number with its CubicNumber strings and an IsSelected flag that notifies bound views.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace jalvoVan.ParkAndRide.Models.DeskControl
{
	public class Temperature
	{
		/// <summary>
		/// Floats keep fractional readings, and JSON integers also read into them.
		/// </summary>
		[JsonProperty(PropertyName = "day")]
		public float DayTemperature { get; set; }
		[JsonProperty(PropertyName = "min")]
		public float MinimumTemperature { get; set; }
		[JsonProperty(PropertyName = "max")]
		public float MaximumTemperature { get; set; }
		[JsonProperty(PropertyName = "night")]
		public float NightTemperature { get; set; }
		[JsonProperty(PropertyName = "eve")]
		public float EveningTemperature { get; set; }
		[JsonProperty(PropertyName = "morn")]
		public float MorningTemperature { get; set; }
	}

	public class Weather
	{
		[JsonProperty(PropertyName = "id")]
		public int ID { get; set; }
		[JsonProperty(PropertyName = "main")]
		public string Main { get; set; }
		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }
		[JsonProperty(PropertyName = "icon")]
		public string Icon { get; set; }
	}

    public class WorkSpaceModel
    {
        [JsonProperty(PropertyName = "data")]
        public DeskDetails Data { get; set; }

        /// <summary>
        /// The value key maps to an int, unlike the float readings in Temperature, so a fractional
        /// JSON number here does not fit the type.
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public int TemperatureValue { get; set; }
    }

	public class DeskDetails
	{
		[JsonProperty(PropertyName = "floorno")]
		public int FloorNo { get; set; }
		[JsonProperty(PropertyName = "workspace")]
		public ObservableCollection<WorkSpaceDetails> Workspace { get; set; }
	}

	public class WorkSpaceDetails : BindableBase
	{
		/// <summary>
		/// Written only through IsSelected, which notifies even when the value does not change.
		/// </summary>
		private bool _isSelected;

		[JsonProperty(PropertyName = "wsNumber")]
		public string WSNumber { get; set; }

		[JsonProperty(PropertyName = "cubicNumber")]
		public ObservableCollection<string> CubicNumber { get; set; }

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
