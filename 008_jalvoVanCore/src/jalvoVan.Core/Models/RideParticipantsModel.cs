/*
 * Describes a participants response and each participant in it. RideParticipantsModel holds the
 * code, message, id and list as plain auto-properties. Each RideParticipantsList entry maps its
 * JSON keys to properties and raises a change notification through BindableBase when a setter
 * receives a different value. Equal values return early, so reading the same data again raises
 * nothing.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;
namespace jalvoVan.Core.Models
{
    public class RideParticipantsModel
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<RideParticipantsList> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }
        
    }
    /// <summary>
    /// Unlike the response wrapper, each entry notifies listeners when one of its properties
    /// changes after loading.
    /// </summary>
    public class RideParticipantsList:BindableBase
    {
        /// <summary>
        /// RideAsDriver is an int, not a bool; the values it may take are not defined here.
        /// </summary>
        int _rideAsDriver;
        [JsonProperty(PropertyName = "rideAsDriver")]
        public int RideAsDriver
        {
            get => _rideAsDriver;
            set
            {
                if (_rideAsDriver == value)
                    return;
                _rideAsDriver = value;

                OnPropertyChanged(nameof(RideAsDriver));
            }
        }

        string _userImage;
        [JsonProperty(PropertyName = "userImage")]
        public string UserImage
        {
            get => _userImage;
            set
            {
                if (_userImage == value)
                    return;
                _userImage = value;

                OnPropertyChanged(nameof(UserImage));
            }
        }
        string _name;
        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                    return;
                _name = value;

                OnPropertyChanged(nameof(Name));
            }
        }
        /// <summary>
        /// PassengerRideStatus and DriverRideStatus are strings kept as received; nothing here
        /// checks their values.
        /// </summary>
        string _passengerRideStatus;
        [JsonProperty(PropertyName = "passengerRideStatus")]
        public string PassengerRideStatus
        {
            get => _passengerRideStatus;
            set
            {
                if (_passengerRideStatus == value)
                    return;
                _passengerRideStatus = value;

                OnPropertyChanged(nameof(PassengerRideStatus));
            }
        }

        int _driverRideId;
        [JsonProperty(PropertyName = "driverRideId")]
        public int DriverRideId
        {
            get => _driverRideId;
            set
            {
                if (_driverRideId == value)
                    return;
                _driverRideId = value;

                OnPropertyChanged(nameof(DriverRideId));
            }
        }

        string _wwid;
        [JsonProperty(PropertyName = "wwid")]
        public string WWID
        {
            get => _wwid;
            set
            {
                if (_wwid == value)
                    return;
                _wwid = value;

                OnPropertyChanged(nameof(WWID));
            }
        }

        string _driverRideStatus;
        [JsonProperty(PropertyName = "driverRideStatus")]
        public string DriverRideStatus
        {
            get => _driverRideStatus;
            set
            {
                if (_driverRideStatus == value)
                    return;
                _driverRideStatus = value;

                OnPropertyChanged(nameof(DriverRideStatus));
            }
        }

        int _passengerRideId;
        /// <summary>
        /// The JSON key starts with a capital P while the property starts lower case. The attribute
        /// ties them together, so the key string is what must match the payload.
        /// </summary>
        [JsonProperty(PropertyName = "PassengerRideId")]
        public int passengerRideId
        {
            get => _passengerRideId;
            set
            {
                if (_passengerRideId == value)
                    return;
                _passengerRideId = value;

                // nameof keeps the notified name in step with the lower-case property name.
                OnPropertyChanged(nameof(passengerRideId));
            }
        }
        /// <summary>
        /// Has no JsonProperty attribute, so Json.NET matches it by its C# name. Its setter raises
        /// the change through a string literal, which must be edited by hand if the property is
        /// renamed.
        /// </summary>
        string _adminFlag;
        public string AdminFlag
        {
            get { return _adminFlag; }
            set
            {
                if (_adminFlag == value)
                    return;

                _adminFlag = value;
                RaisePropertyChanged("AdminFlag");
            }
        }
    }
}
