/*
 * Maps a JSON "data" array of floors into bindable FloorDetails items, which also hold selection
 * and tab-colour state for the view. Each setter raises PropertyChanged only when the value really
 * changes. Clone gives a shallow copy, so a caller can change a copy's fields without touching the
 * original.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace jalvoVan.Core.Models
{
	[ExcludeFromCodeCoverage]
	public class FloorDetailsList
    {

		[JsonProperty(PropertyName = "data")]
		public List<FloorDetails> FloorList { get; set; }
	}

	[ExcludeFromCodeCoverage]
	public class FloorDetails : Prism.Mvvm.BindableBase, ICloneable
	{
		/// <summary>
		/// Each floor tab starts with these two colour strings until a caller replaces them.
		/// </summary>
		string selectedOneTabColor = "Transparent";
		string selectedColor = "#252525";

		int floorId;
		string floorName;
		bool isRead;
		string floorMapImageURL;
		bool isDefaultFloor;
		int buildingFloorId;

		[JsonProperty(PropertyName = "FloorAll")]
		public const string FloorAll = "All Floors";

		/// <summary>
		/// The JSON key "floorno" fills FloorId, while the key "floorId" fills BuildingFloorId, so
		/// the keys do not line up with the property names.
		/// </summary>
		[JsonProperty(PropertyName = "floorno")]
		public int FloorId
		{
			get => floorId;
			set 
			{
				if (floorId == value)
					return;
				floorId = value;
				OnPropertyChanged(nameof(FloorId));
			}   
	    }

		[JsonProperty(PropertyName = "floorName")]
		public string FloorName 
		{ 
			get => floorName;
			set
			{
				if(!string.Equals(floorName,value,StringComparison.Ordinal))
				{
					floorName = value;
					OnPropertyChanged(nameof(FloorName));
				}
			}
		}
		[JsonProperty(PropertyName = "isRead")]
		public bool IsRead
		{
			get => isRead;
			set
			{
				if (isRead == value)
					return;
				isRead = value;
				OnPropertyChanged(nameof(IsRead));
			}
		}

		[JsonProperty(PropertyName = "FloorMapImageURL")]
		public string FloorMapImageURL 
		{ 
			get => floorMapImageURL;
			set
			{
				if (!string.Equals(floorMapImageURL,value,StringComparison.Ordinal))
                {
					floorMapImageURL = value;
					OnPropertyChanged(nameof(FloorMapImageURL));
				}
			}
		}

		/// <summary>
		/// The property keeps the lowercase name isDefault, and its change notification uses that
		/// same name.
		/// </summary>
		[JsonProperty(PropertyName = "isDefault")]
		public bool isDefault 
		{
			get => isDefaultFloor;
			set
			{
				if (isDefaultFloor == value)
					return;
				isDefaultFloor = value;
				OnPropertyChanged(nameof(isDefault));
			}

		}

		[JsonProperty(PropertyName = "floorId")]
		public int BuildingFloorId 
		{
			get => buildingFloorId;
			set 
			{ 
				if (buildingFloorId == value)
					return;
				buildingFloorId = value;
				OnPropertyChanged(nameof(BuildingFloorId));
			}
		}

		/// <summary>
		/// IsSelected, BuildingName, IsSelectedImage and the colour properties have no JsonProperty
		/// name; Json.NET fills them only from keys that match their property names.
		/// </summary>
		bool isSelected;
		public bool IsSelected
		{
			get => isSelected;
			set
			{
				if (isSelected == value) 
					return;
				isSelected = value;
				OnPropertyChanged(nameof(IsSelected));
			}
		}

		string buildingName;
		public string BuildingName
		{
			get => buildingName;
			set
			{
				if(!string.Equals(buildingName,value,StringComparison.Ordinal))
				{
					buildingName = value;
					OnPropertyChanged(nameof(BuildingName));
				}
			}
		}

		bool _isSelectedImage;
		public bool IsSelectedImage
		{
			get => _isSelectedImage;
			set
			{
				if (_isSelectedImage == value)
					return;
				_isSelectedImage = value;
				RaisePropertyChanged(nameof(IsSelectedImage));
			}
		}

		public string SelectedOneTabColor
		{
			get => selectedOneTabColor;
			set
			{
				if(!string.Equals(selectedOneTabColor,value,StringComparison.Ordinal))
				{
					selectedOneTabColor = value;
					RaisePropertyChanged(nameof(SelectedOneTabColor));
				}
			}
		}

		public string SelectedColor
		{
			get => selectedColor;
			set
			{
				if(!string.Equals(selectedColor,value,StringComparison.Ordinal))
				{
					selectedColor = value;
					RaisePropertyChanged(nameof(SelectedColor));
				}
			}
		}

		/// <summary>
		/// MemberwiseClone copies every field, so the clone starts with the same values and the
		/// same handlers already attached to PropertyChanged. Afterwards, setting a field on one
		/// object does not change the other.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
