/*
 * A map place whose address and description are fixed at construction; position and icon number
 * can be reassigned later, and neither setter raises a change notification.
 */
using Xamarin.Forms.GoogleMaps;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class Place
	{
		private Position _position;
		private int _iconNumber;

		public string Address { get; }

		public string Description { get; }

		public Position Position
		{
			get
			{
				return _position;
			}
			set
			{
				if (!_position.Equals(value))
				{
					_position = value;
				}
			}
		}

		public int IconNumber
		{
			get
			{
				return _iconNumber;
			}
			set
			{
				if (_iconNumber != value)
				{
					_iconNumber = value;
				}
			}
		}

		/// <summary>
		/// With no parameterless constructor, Newtonsoft builds Place through this one and matches
		/// JSON keys to the parameter names.
		/// </summary>
		public Place(string address, string description, Position position, int iconNumber)
		{
			Address = address;
			Description = description;
			Position = position;
			IconNumber = iconNumber;
		}
	}
}
