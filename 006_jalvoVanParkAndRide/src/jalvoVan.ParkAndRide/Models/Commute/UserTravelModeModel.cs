/*
 * Wraps a data list of travel modes, each with a name and id from JSON and an IsSelected flag that
 * notifies PropertyChanged on every set, so a bound list can mark choices in place.
 */
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class UserTravelModeModel : GetCarsResponseObject
	{
		[JsonProperty(PropertyName = "data")]
		public List<GetUserTravelModes> Data { get; set; }
	}

	public class GetUserTravelModes : BindableBase
	{
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		[JsonProperty(PropertyName = "id")]
		public int ID { get; set; }

		private bool _isSelected;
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
