/*
 * Gathers the login and onboarding JSON shapes. UserLoginData wraps UserLoginDetails under data.
 * SsoModel carries sign-in fields and nests SsoWwidDetails under data; AuthenticateTestUserModel
 * and SsoWwidDetails both extend UserLoginDetails with the same three seat fields. Around them sit
 * a disclaimer model with its nested reply, a user-exists check, an access-token result, a
 * device-registration record, a log entry and a network-info response listing building names and
 * IP ranges. All are plain property bags; the default time-zone id on SsoModel is the only value
 * set in code.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Models
{
    /// <summary>
    /// User login data.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UserLoginData
    {
        /// <summary>
        /// The whole user record sits under the data key; a response without it leaves UserDetails
        /// null.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public UserLoginDetails UserDetails { get; set; }
    }

    /// <summary>
    /// Log Info Data.
    /// </summary>
    public class LogInfoData
    {
        [JsonProperty(PropertyName = "emailId")]
        public string EmailId { get; set; }

        [JsonProperty(PropertyName = "logDesc")]
        public string LogDesc { get; set; }

        /// <summary>
        /// The log date stays a string, so no date parsing or time-zone handling applies on read.
        /// </summary>
        [JsonProperty(PropertyName = "createdDate")]
        public string CreatedDate { get; set; }
    }

    /// <summary>
    /// Network info response model.
    /// </summary>
    public class GetIntelNetworkInfoResponse
    {
        /// <summary>
        /// The key is capitalised as Response, and the list itself sits one level down, inside
        /// GetIntelNetworkInfo.
        /// </summary>
        [JsonProperty(PropertyName = "Response")]
        public GetIntelNetworkInfo IntelNetworkResponse { get; set; }
    }

    /// <summary>
    /// Network info model.
    /// </summary>
    public class GetIntelNetworkInfo
    {
        [JsonProperty(PropertyName = "data")]
        public List<GetIntelNetworkInfoDetails> IntelNetworkList { get; set; }

        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Network info details model.
    /// </summary>
    public class GetIntelNetworkInfoDetails
    {
        [JsonProperty(PropertyName = "buildingName")]
        public string BuildingName { get; set; }

        /// <summary>
        /// The range is kept as text; nothing here parses it into addresses.
        /// </summary>
        [JsonProperty(PropertyName = "ipRange")]
        public string IpRange { get; set; }

        [JsonProperty(PropertyName = "group")]
        public string Group { get; set; }
    }

    /// <summary>
    /// Disclaimer data.
    /// </summary>
    public class DisclaimerData
    {
        /// <summary>
        /// The wwid and terms fields share this type with the reply, which is nested under data.
        /// </summary>
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        /// <summary>
        /// termsAccepted and termsAcceptedDate are both strings, so no boolean or date conversion
        /// happens here.
        /// </summary>
        [JsonProperty(PropertyName = "termsAccepted")]
        public string TermsAccepted { get; set; }

        [JsonProperty(PropertyName = "termsAcceptedDate")]
        public string TermsAcceptedDate { get; set; }

        [JsonProperty(PropertyName = "data")]
        public DisclaimerResponse Response { get; set; }
    }

    /// <summary>
    /// Disclaimer response.
    /// </summary>
    public class DisclaimerResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// User exists in db or not.
    /// </summary>
    public class UserExistsModel
    {
        [JsonProperty(PropertyName = "emailId")]
        public string EmailId { get; set; }

        /// <summary>
        /// isTestUser is an int flag here and in AuthenticateTestUserModel, while userExist is a
        /// string.
        /// </summary>
        [JsonProperty(PropertyName = "isTestUser")]
        public int IsTestUser { get; set; }

        [JsonProperty(PropertyName = "userExist")]
        public string UserExist { get; set; }
    }

    /// <summary>
    /// Authenticate test user model.
    /// </summary>
    public class AuthenticateTestUserModel : UserLoginDetails
    {
        /// <summary>
        /// These keys sit beside every inherited UserLoginDetails key in the same JSON object.
        /// </summary>
        [JsonProperty(PropertyName = "emailId")]
        public string EmailId { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        [JsonProperty(PropertyName = "userActive")]
        public int UserActive { get; set; }

        [JsonProperty(PropertyName = "isTestUser")]
        public int IsTestUser { get; set; }

        /// <summary>
        /// isValidUser is a bool, while userActive and isTestUser are ints, so the wire values
        /// differ in type.
        /// </summary>
        [JsonProperty(PropertyName = "isValidUser")]
        public bool IsValidUser { get; set; }

        /// <summary>
        /// cubicNumber, floorno and workSpaceName repeat the same three properties declared on
        /// SsoWwidDetails.
        /// </summary>
        [JsonProperty(PropertyName = "cubicNumber")]
        public string CubicNumber { get; set; }

        [JsonProperty(PropertyName = "floorno")]
        public int FloorNumber { get; set; }

        [JsonProperty(PropertyName = "workSpaceName")]
        public string WorkSpaceName { get; set; }
    }

    /// <summary>
    /// GetAccessTokenModel. 
    /// </summary>
    public class GetAccessTokenModel
    {
        /// <summary>
        /// This is an int, so an expires_on number outside the Int32 range makes deserialization
        /// throw, and a missing key leaves 0.
        /// </summary>
        [JsonProperty(PropertyName = "expires_on")]
        public int Expires_on { get; set; }

        [JsonProperty(PropertyName = "access_token")]
        public string Access_token { get; set; }
    }

    /// <summary>
    /// User login details.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UserLoginDetails : BindableBase
    {
        /// <summary>
        /// Each property maps one camelCase key. BindableBase is inherited, but these
        /// auto-properties raise no change notification.
        /// </summary>
        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "userImage")]
        public string UserImage { get; set; }

        [JsonProperty(PropertyName = "fullName")]
        public string FullName { get; set; }

        [JsonProperty(PropertyName = "userInitial")]
        public string UserInitial { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        /// <summary>
        /// userExist and termsAccepted arrive as strings, not bools.
        /// </summary>
        [JsonProperty(PropertyName = "userExist")]
        public string UserExist { get; set; }

        [JsonProperty(PropertyName = "termsAccepted")]
        public string TermsAccepted { get; set; }

        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; }

        [JsonProperty(PropertyName = "buildingName")]
        public string BuildingName { get; set; }

        [JsonProperty(PropertyName = "tenantName")]
        public string TenantName { get; set; }

        /// <summary>
        /// isBuildingset is a bool. The ids buildingId, tenantId, countryId,
        /// carpoolOfficeLocationId and campusId are ints that read as 0 when missing.
        /// </summary>
        [JsonProperty(PropertyName = "isBuildingset")]
        public bool IsBuildingset { get; set; }

        [JsonProperty(PropertyName = "tenantId")]
        public int TenantId { get; set; }

        [JsonProperty(PropertyName = "countryId")]
        public int CountryId { get; set; }

        [JsonProperty(PropertyName = "countryName")]
        public string CountryName { get; set; }

        [JsonProperty(PropertyName = "carpoolOfficeLocationId")]
        public int CarpoolOfficeLocationId { get; set; }

        [JsonProperty(PropertyName = "carpoolOfficeLocationName")]
        public string CarpoolOfficeLocationName { get; set; }

        [JsonProperty(PropertyName = "campusId")]
        public int CampusId { get; set; }

        /// <summary>
        /// The time zone stays as the raw string that was sent; nothing here converts it to a
        /// TimeZoneInfo.
        /// </summary>
        [JsonProperty(PropertyName = "buildingTimeZone")]
        public string BuildingTimeZone { get; set; }

        [JsonProperty(PropertyName = "currencySymbol")]
        public string CurrencySymbol { get; set; }

        /// <summary>
        /// This stays null when weekends is absent, and its entries are plain strings.
        /// </summary>
        [JsonProperty(PropertyName = "weekends")]
        public List<string> Weekends { get; set; }
    }

    /// <summary>
    /// User registration model.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UserRegistrationModel
    {
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        /// <summary>
        /// Device id, device type and version sit beside the status and message fields in the same
        /// object.
        /// </summary>
        [JsonProperty(PropertyName = "deviceId")]
        public string DeviceID { get; set; }

        [JsonProperty(PropertyName = "deviceType")]
        public string DeviceType { get; set; }

        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

        /// <summary>
        /// The isManaged key is read into IsManagedCode, an int.
        /// </summary>
        [JsonProperty(PropertyName = "isManaged")]
        public int IsManagedCode { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// SsoModel. 
    /// </summary>
    public class SsoModel
    {
        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "emailId")]
        public string EmailID { get; set; }

        /// <summary>
        /// isGuest, isManaged and isIntelNetwork are int flags, not bools.
        /// </summary>
        [JsonProperty(PropertyName = "isGuest")]
        public int IsGuest { get; set; }

        [JsonProperty(PropertyName = "isManaged")]
        public int IsManaged { get; set; }

        [JsonProperty(PropertyName = "isIntelNetwork")]
        public int IsIntelNetwork { get; set; }

        [JsonProperty(PropertyName = "data")]
        public SsoWwidDetails UserAuthData { get; set; }

        /// <summary>
        /// At construction this defaults to the device's local time-zone id from
        /// TimeZoneInfo.Local, so a serialised SsoModel carries it unless it is changed. A timeZone
        /// key in incoming JSON overwrites it. The id format follows the platform: Windows-style
        /// names on Windows, IANA ids such as Europe/Paris elsewhere.
        /// </summary>
        [JsonProperty(PropertyName = "timeZone")]
        public string UserTimeZone { get; set; } = TimeZoneInfo.Local.Id;
    }

    /// <summary>
    /// SsoData 
    /// </summary>
    public class SsoWwidDetails : UserLoginDetails
    {
        /// <summary>
        /// Adds the seat fields on top of every UserLoginDetails key, mirroring
        /// AuthenticateTestUserModel.
        /// </summary>
        [JsonProperty(PropertyName = "cubicNumber")]
        public string CubicNumber { get; set; }

        [JsonProperty(PropertyName = "floorno")]
        public int FloorNumber { get; set; }

        [JsonProperty(PropertyName = "workSpaceName")]
        public string WorkSpaceName { get; set; }
    }
}
