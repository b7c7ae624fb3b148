/*
 * Declares the request and response shapes that the API services exchange. They are property bags
 * with no logic beyond a few constructors that pre-create lists and two members that default to
 * -1. Request types hold what a client posts, mostly as nullable members, so a field the client
 * leaves out stays null. Response types pair a list with a count and an elapsedtime string; these
 * classes compute neither value, so the code that fills them must set both. DataContract types
 * expose only their DataMember properties, some under wire names that differ from the property
 * name, while the Serializable types carry no member attributes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CityServer.DAL;
using CityServer.API.Core;

namespace CityServer.API.Services
{
    #region Request classes

    //////////////////////////////////// Requests

    [DataContract]
    public class CommentRequest
    {
        /// <summary>
        /// Nullable, so a client that omits cc_id leaves it null rather than 0. The same holds for
        /// parent_id below.
        /// </summary>
        [DataMember]
        public long? cc_id { get; set; }
        [DataMember]
        public string comment { get; set; }
        /// <summary>
        /// Stays null for a comment sent without a parent. The value is only carried here and is
        /// not checked against anything.
        /// </summary>
        [DataMember]
        public long? parent_id { get; set; }
    }

    [DataContract]
    public class ReviewRequest
    {
        [DataMember]
        public long? cc_id { get; set; }
        [DataMember]
        public string review { get; set; }
    }

    /// <summary>
    /// Every member sets an explicit wire name, here equal to the property name, so renaming a
    /// property would not change the JSON key clients send.
    /// </summary>
    [DataContract]
    public class DictionaryRequest
    {
        [DataMember(Name = "culture")] 
        public string culture { get; set; }
        [DataMember(Name = "name")]
        public string name { get; set; }
        [DataMember(Name = "startwithfilter")] 
        public string startwithfilter { get; set; }
        [DataMember(Name = "likefilter")] 
        public string likefilter { get; set; }

        /// <summary>
        /// A non-nullable int, so a payload without cityid deserializes to 0 rather than null. A
        /// receiver can't tell a sent 0 from an omitted one.
        /// </summary>
        [DataMember(Name = "cityid")]
        public int cityid { get; set; }
    }

    /// <summary>
    /// Both coordinates are plain doubles. A missing lat or lng arrives as 0.0, which is itself a
    /// valid coordinate.
    /// </summary>
    [DataContract]
    public class GEORequest
    {
        [DataMember]
        public double lat { get; set; }
        [DataMember]
        public double lng { get; set; }
    }

    [DataContract]
    public class SendFeedbackRequest
    {
        [DataMember] 
        public string text { get; set; }
    }

    [DataContract]
    public class CheckEmailRequest
    {
        [DataMember]
        public string email { get; set; }
    }

    [DataContract]
    public class CheckPhoneRequest
    {
        [DataMember]
        public string phone { get; set; }
    }

    /// <summary>
    /// Incoming profile data. Every value-typed member is nullable, so null marks a field the
    /// client left out. ProfileResponse holds the same fields as non-nullable values.
    /// </summary>
    [DataContract]
    public class ProfileRequest
    {
        [DataMember]
        public string surname { get; set; }
        [DataMember]
        public string name { get; set; }
        /// <summary>
        /// Sent and read under the key "city", not "city_id"; a client posting city_id leaves this
        /// null. street_id below is renamed to "street" in the same way.
        /// </summary>
        [DataMember(Name = "city")]
        public int? city_id { get; set; }
        [DataMember]
        public string tel { get; set; }
        [DataMember]
        public int? type { get; set; }
        [DataMember]
        public string address { get; set; }
        [DataMember(Name = "street")]
        public int? street_id { get; set; }
        [DataMember]
        public int? gender { get; set; }
        [DataMember]
        public string mobtel { get; set; }
        [DataMember]
        public string house { get; set; }
        [DataMember]
        public string flat { get; set; }
        [DataMember]
        public double? gmlat { get; set; }
        [DataMember]
        public double? gmlng { get; set; }
        /// <summary>
        /// Kept as an unparsed string here, while ProfileResponse holds birthday as a DateTime, so
        /// any parsing happens outside this type.
        /// </summary>
        [DataMember]
        public string birthday { get; set; }
        [DataMember]
        public int? type_id { get; set; }
        [DataMember]
        public int? category_id { get; set; }
        [DataMember]
        public string door_code { get; set; }
        [DataMember]
        public int? entrance { get; set; }
        [DataMember]
        public string block { get; set; }
    }

    /// <summary>
    /// Uploads one image as base64 text under a parent id. parentid is a non-nullable long, so an
    /// omitted parentid becomes 0.
    /// </summary>
    [DataContract]
    public class RawImageRequest
    {
        [DataMember(Name = "parentid")] 
        public long parentid { get; set; }
        [DataMember(Name = "FileName")]
        public string FileName { get; set; }
        /// <summary>
        /// Base64 encodes 3 bytes in 4 characters, so an 800-character string decodes to at most
        /// 600 bytes.
        /// </summary>
        [DataMember(Name = "ContentBase64")]
        public string ContentBase64 { get; set; }
    }

    /// <summary>
    /// Describes one stored image by file name, URL and type name. It carries no image content.
    /// </summary>
    [DataContract]
    public class RawImage
    {
        [DataMember(Name = "FileName")]
        public string FileName { get; set; }
        [DataMember(Name = "FileUrl")]
        public string FileUrl { get; set; }
        [DataMember(Name = "TypeName")]
        public string TypeName { get; set; }
    }

    [DataContract]
    public class SrcImage
    {
        /// <summary>
        /// The property name differs from its wire name, so JSON clients see and send the key
        /// "FileName" for LinkFileName.
        /// </summary>
        [DataMember(Name = "FileName")]
        public string LinkFileName { get; set; }
    }

    /// <summary>
    /// Lists the images under one parentid.
    /// </summary>
    [DataContract]
    public class RawImagesList
    {
        /// <summary>
        /// Pre-creates the list so callers can Add entries without a null check.
        /// </summary>
        public RawImagesList()
        {
            list = new List<RawImage>();
        }
        [DataMember]
        public long parentid { get; set; }
        /// <summary>
        /// Nothing ties count to list.Count. The filler sets it, for example to 3 after adding
        /// three RawImage entries.
        /// </summary>
        [DataMember]
        public int count { get; set; }
        [DataMember] 
        public List<RawImage> list { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Same layout and constructor as RawImagesList, but each entry is a SrcImage that holds only a
    /// file name.
    /// </summary>
    [DataContract]
    public class SrcImagesList
    {
        public SrcImagesList()
        {
            list = new List<SrcImage>();
        }
        [DataMember]
        public long parentid { get; set; }
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<SrcImage> list { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Both members are nullable, so a null score means the client sent none. Nothing here limits
    /// score to a range.
    /// </summary>
    [DataContract]
    public class ScoreRequest
    {
        [DataMember]
        public long? cc_id { get; set; }
        [DataMember]
        public int? score { get; set; }
    }

    /// <summary>
    /// Carries only cc_id, the same key that CommentRequest, ReviewRequest and ScoreRequest send.
    /// </summary>
    [DataContract]
    public class CSRequest
    {
        [DataMember]
        public long? cc_id { get; set; }
    }

    /// <summary>
    /// Adds type_of to the members RegisterModel declares. Unlike the DataContract requests, it is
    /// marked Serializable and has no member attributes.
    /// </summary>
    [Serializable]
    public class SignUpRequest: RegisterModel
    {
        public string type_of { get; set; }
    }

    /// <summary>
    /// Lookup filter with explicit wire names equal to the property names.
    /// </summary>
    [DataContract]
    public class SimpleRequest
    {
        [DataMember(Name = "culture")] 
        public string culture { get; set; }

        /// <summary>
        /// parentid is int? here but long? in SimpleSearch, so only SimpleSearch can hold a parent
        /// id above 2,147,483,647.
        /// </summary>
        [DataMember(Name = "parentid")] 
        public int? parentid { get; set; }

        [DataMember(Name = "startwithfilter")] 
        public string startwithfilter { get; set; }

        [DataMember(Name = "likefilter")] 
        public string likefilter { get; set; }
    }

    /// <summary>
    /// Search filter with paging. page and pagesize are nullable, so whatever defaults apply to an
    /// omitted page come from the code that reads them.
    /// </summary>
    [DataContract]
    public class SimpleSearch
    {
        [DataMember]
        public string culture { get; set; }

        [DataMember]
        public long? parentid { get; set; }

        [DataMember]
        public int? id { get; set; }

        [DataMember]
        public string startwithfilter { get; set; } 

        [DataMember]
        public string likefilter { get; set; }

        [DataMember]
        public int? city_id { get; set; }

        [DataMember]
        public int? type_id { get; set; }

        /// <summary>
        /// Dates arrive as unparsed strings; SimpleSearchCV holds these same two fields as
        /// DateTime?.
        /// </summary>
        [DataMember]
        public string datefrom { get; set; }

        [DataMember]
        public string dateto { get; set; }

        /// <summary>
        /// A null page or pagesize is passed through unchanged; no range or minimum is enforced
        /// here.
        /// </summary>
        [DataMember]
        public int? page { get; set; }

        [DataMember]
        public int? pagesize { get; set; }
    }

    /// <summary>
    /// Same members as SimpleSearch except for the DateTime? dates. A field added to one must be
    /// added to the other to keep the two in step.
    /// </summary>
    [DataContract]
    public class SimpleSearchCV
    {
        [DataMember]
        public string culture { get; set; }

        [DataMember]
        public long? parentid { get; set; }

        [DataMember]
        public int? id { get; set; }

        [DataMember]
        public string startwithfilter { get; set; }

        [DataMember]
        public string likefilter { get; set; }

        [DataMember]
        public int? city_id { get; set; }

        [DataMember]
        public int? type_id { get; set; }

        /// <summary>
        /// Nullable, so a search without a lower date bound carries null rather than
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? datefrom { get; set; }

        [DataMember]
        public DateTime? dateto { get; set; }

        [DataMember]
        public int? page { get; set; }

        [DataMember]
        public int? pagesize { get; set; }
    }

    /// <summary>
    /// Statistics filter by city and district, with the date range kept as strings.
    /// </summary>
    [DataContract]
    public class StatisticsCPDRequest
    {
        [DataMember]
        public int? city_id { get; set; }

        [DataMember]
        public int? distr_id { get; set; }

        [DataMember] 
        public string datefrom { get; set; }

        [DataMember]
        public string dateto { get; set; }
    }

    /// <summary>
    /// Carries only a date range, as strings.
    /// </summary>
    [DataContract]
    public class StatisticsPCRequest
    {
        [DataMember] 
        public string datefrom { get; set; }

        [DataMember]
        public string dateto { get; set; }
    }

    /// <summary>
    /// Statistics filter whose two flags are bool?, so a missing flag is null rather than false.
    /// </summary>
    [DataContract]
    public class StatisticsRequest
    {
        [DataMember]
        public string culture { get; set; }

        [DataMember]
        public bool? allcontacts { get; set; }

        [DataMember]
        public bool? incity { get; set; }

        [DataMember]
        public int? city_id { get; set; }

        [DataMember]
        public int? distr_id { get; set; }

        [DataMember]
        public string datefrom { get; set; }

        [DataMember]
        public string dateto { get; set; }
    }

    /// <summary>
    /// Mirrors StatisticsRequest with plain bool flags and DateTime? dates. It has DataMember
    /// attributes but, unlike the other request types, no DataContract attribute.
    /// </summary>
    public class StatisticsRequestCV
    {
        [DataMember]
        public string culture { get; set; }

        /// <summary>
        /// Non-nullable, so filling this from a StatisticsRequest whose allcontacts is null needs a
        /// chosen default, and false is the type default.
        /// </summary>
        [DataMember]
        public bool allcontacts { get; set; }

        [DataMember]
        public bool incity { get; set; }

        [DataMember]
        public int? city_id { get; set; }

        [DataMember]
        public int? distr_id { get; set; }

        [DataMember]
        public DateTime? datefrom { get; set; }

        [DataMember]
        public DateTime? dateto { get; set; }
    }

    /// <summary>
    /// Asks for one street in a given culture.
    /// </summary>
    [DataContract]
    public class StreetRequest
    {
        [DataMember(Name = "culture")]
        public string culture { get; set; }

        /// <summary>
        /// A non-nullable int, so a payload without streetid yields 0.
        /// </summary>
        [DataMember(Name = "streetid")]
        public int streetid { get; set; }
    }

    #endregion

    /// <summary>
    /// A single text block with a title and elapsedtime.
    /// </summary>
    [DataContract]
    public class InfoLine
    {
        [DataMember]
        public string text { get; set; }
        [DataMember]
        public string title { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// An id and title pair, listed by MiscResponse.
    /// </summary>
    [DataContract]
    public class MiscLine
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string title { get; set; }
    }

    /// <summary>
    /// One alert. Its ids and city are nullable, so they can be absent.
    /// </summary>
    [DataContract]
    public class AlertLine
    {
        [DataMember]
        public long? id { get; set; }
        [DataMember]
        public int? type_id { get; set; }
        [DataMember]
        public string type { get; set; }
        [DataMember]
        public int? city_id { get; set; }
        [DataMember]
        public string forcity { get; set; }
        /// <summary>
        /// create_date is a plain DateTime and so always holds a value. from_date and to_date are
        /// nullable and may be absent.
        /// </summary>
        [DataMember]
        public DateTime create_date { get; set; }
        [DataMember]
        public DateTime? from_date { get; set; }
        [DataMember]
        public DateTime? to_date { get; set; }
        [DataMember]
        public string text { get; set; }
        [DataMember]
        public string lang { get; set; }
        [DataMember]
        public string content { get; set; }
        /// <summary>
        /// A plain bool, so an alert with no stored flag reads as false.
        /// </summary>
        [DataMember]
        public bool is_alarm { get; set; }
    }

    /// <summary>
    /// Wraps a list of alerts with a count.
    /// </summary>
    [DataContract]
    public class AlertsResponse
    {
        /// <summary>
        /// Runs only when code constructs the object, setting count to 0 and creating an empty
        /// list. DataContractSerializer skips constructors when deserializing, so there list comes
        /// from the payload instead.
        /// </summary>
        public AlertsResponse()
        {
            list = new List<AlertLine>();
            count = 0;
        }

        [DataMember]
        public int count { get; set; }
        /// <summary>
        /// The private setter means callers fill the list created in the constructor rather than
        /// replace it. count must be raised along with each Add.
        /// </summary>
        [DataMember]
        public List<AlertLine> list { get; private set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Same construction and setter rules as AlertsResponse, applied to MiscLine entries.
    /// </summary>
    [DataContract]
    public class MiscResponse
    {
        public MiscResponse()
        {
            list = new List<MiscLine>();
            count = 0;
        }

        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<MiscLine> list { get; private set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// One room with its contact and moderator. The ids and the per-room count are nullable.
    /// </summary>
    [DataContract]
    public class RoomLine
    {
        [DataMember]
        public long? id { get; set; }
        [DataMember]
        public DateTime create_date { get; set; }
        [DataMember]
        public long? contact_id { get; set; }
        [DataMember]
        public int? moderator { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string about { get; set; }
        [DataMember]
        public string contact { get; set; }
        [DataMember]
        public string moderatorname { get; set; }
        [DataMember]
        public int? count { get; set; }
    }

    /// <summary>
    /// Unlike AlertsResponse, list has a public setter and there is no constructor, so list is null
    /// until it is assigned.
    /// </summary>
    [DataContract]
    public class RoomList
    {
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<RoomLine> list { get; set; }
        [DataMember]
        public string DateLr { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// One message. id is a non-nullable long, while client_id may be null.
    /// </summary>
    [DataContract]
    public class ChatLine
    {
        [DataMember]
        public long id { get; set; }
        [DataMember]
        public DateTime create_date { get; set; }
        [DataMember]
        public int? client_id { get; set; }
        [DataMember]
        public string text { get; set; }
        [DataMember]
        public string clientname { get; set; }
    }

    /// <summary>
    /// Like RoomList, its list is null until assigned, and count is set separately.
    /// </summary>
    [DataContract]
    public class MessageList
    {
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<ChatLine> list { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Basic id and name pair used as the entry type of Cities, Areas and SimpleResponse, and
    /// extended by PLine.
    /// </summary>
    [Serializable]
    public class Line
    {
        public int id { get; set; }

        public string name { get; set; }
    }

    /// <summary>
    /// Same pair as Line but with capitalized property names, so by default the serialized keys are
    /// Id and Name rather than id and name.
    /// </summary>
    [Serializable]
    public class ULine
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Adds outerproblem, msg and about to Line's id and name.
    /// </summary>
    [Serializable]
    public class PLine : Line
    {
        public int outerproblem { get; set; }
        public string msg { get; set; }
        public string about { get; set; }
    }

    /// <summary>
    /// Pairs a long id with text and elapsedtime.
    /// </summary>
    [Serializable]
    public class LLine
    {
        public long id { get; set; }
        public string text { get; set; }
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Cities, Areas and SimpleResponse have identical members: a count, a list of Line and
    /// elapsedtime. count is set by the filler, not read from the list.
    /// </summary>
    [Serializable]
    public class Cities
    {
        public int count { get; set; }

        public List<Line> list { get; set; }
        public string elapsedtime { get; set; }

    }

    [Serializable]
    public class Areas
    {
        public int count { get; set; }

        public List<Line> list { get; set; }
        public string elapsedtime { get; set; }

    }

    [Serializable]
    public class SimpleResponse
    {
        public int count { get; set; }

        public List<Line> list { get; set; }
        public string elapsedtime { get; set; }

    }

    /// <summary>
    /// Like SimpleResponse, but its entries are PLine, so each one also carries outerproblem, msg
    /// and about.
    /// </summary>
    [Serializable]
    public class PSimpleResponse
    {
        public int count { get; set; }

        public List<PLine> list { get; set; }
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Str, Count, IntId and LongId each wrap one result value together with elapsedtime.
    /// </summary>
    [Serializable]
    public class Str
    {
        public string Value { get; set; }
        public string elapsedtime { get; set; }
    }

    [Serializable]
    public class Count
    {
        public int count { get; set; }
        public string elapsedtime { get; set; }
    }

    [Serializable]
    public class IntId
    {
        public int id { get; set; }
        public string elapsedtime { get; set; }
    }

    [Serializable]
    public class LongId
    {
        public long id { get; set; }
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Root of a geocoding reply: a list of Result entries plus a status string, both under
    /// explicit wire names.
    /// </summary>
    [DataContract]
    public class GeoAddressResponse
    {
        [DataMember(Name = "results")]
        public List<Result> results { get; set; }
        [DataMember(Name = "status")]
        public string status { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so a serializer honouring DataContract leaves elapsedtime
        /// out of both reading and writing.
        /// </summary>
        public string elapsedtime { get; set; }

    }

    /// <summary>
    /// One component of an address, with a long and a short name and a list of type strings.
    /// </summary>
    [DataContract]
    public class AddressComponent
    {
        [DataMember(Name = "long_name")]
        public string long_name { get; set; }
        [DataMember(Name = "short_name")]
        public string short_name { get; set; }
        [DataMember(Name = "types")]
        public List<string> types { get; set; }
    }

    /// <summary>
    /// Northeast and Southwest have identical lat and lng members. Bounds and Viewport each pair
    /// one of each to describe a rectangle by its two opposite corners.
    /// </summary>
    [DataContract]
    public class Northeast
    {
        [DataMember(Name = "lat")]
        public double lat { get; set; }
        [DataMember(Name = "lng")]
        public double lng { get; set; }
    }

    [DataContract]
    public class Southwest
    {
        [DataMember(Name = "lat")]
        public double lat { get; set; }
        [DataMember(Name = "lng")]
        public double lng { get; set; }
    }

    [DataContract]
    public class Bounds
    {
        [DataMember(Name = "northeast")]
        public Northeast northeast { get; set; }
        [DataMember(Name = "southwest")]
        public Southwest southwest { get; set; }
    }

    /// <summary>
    /// A single point, unlike the two-corner Bounds and Viewport.
    /// </summary>
    [DataContract]
    public class Location
    {
        [DataMember(Name = "lat")]
        public double lat { get; set; }
        [DataMember(Name = "lng")]
        public double lng { get; set; }
    }

    [DataContract]
    public class Viewport
    {
        [DataMember(Name = "northeast")]
        public Northeast northeast { get; set; }
        [DataMember(Name = "southwest")]
        public Southwest southwest { get; set; }
    }

    /// <summary>
    /// bounds, location and viewport are objects that stay null when the payload leaves them out,
    /// so readers must check before use.
    /// </summary>
    [DataContract]
    public class Geometry
    {
        [DataMember(Name = "bounds")]
        public Bounds bounds { get; set; }
        [DataMember(Name = "location")]
        public Location location { get; set; }
        [DataMember(Name = "location_type")]
        public string location_type { get; set; }
        [DataMember(Name = "viewport")]
        public Viewport viewport { get; set; }
    }

    /// <summary>
    /// One geocoding match with its address parts, formatted address, geometry, place id and type
    /// strings.
    /// </summary>
    [DataContract]
    public class Result
    {
        [DataMember(Name = "address_components")]
        public List<AddressComponent> address_components { get; set; }
        [DataMember(Name = "formatted_address")]
        public string formatted_address { get; set; }
        [DataMember(Name = "geometry")]
        public Geometry geometry { get; set; }
        [DataMember(Name = "place_id")]
        public string place_id { get; set; }
        [DataMember(Name = "types")]
        public List<string> types { get; set; }
    }

    /// <summary>
    /// Wraps a list of Contact with elapsedtime. It has no count and no serialization attributes.
    /// </summary>
    public class ListContact
    {
        public List<Contact> list { get; set; }

        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// code is a plain int, so a response whose code is never set reports 0.
    /// </summary>
    [DataContract]
    public class MessageResponse
    {
        [DataMember]
        public int code { get; set; }
        [DataMember]
        public string message { get; set; }

        /// <summary>
        /// Not a DataMember, so serializers honouring DataContract leave it out. The same applies
        /// to elapsedtime in CSResponse.
        /// </summary>
        public string elapsedtime { get; set; }

    }

    /// <summary>
    /// score is a non-nullable int, unlike the int? in ScoreRequest, so a score that is never set
    /// is returned as 0.
    /// </summary>
    [DataContract]
    public class CSResponse
    {
        [DataMember]
        public int score { get; set; }
        [DataMember]
        public string strcomment { get; set; }

        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Outgoing profile. Members that are never assigned keep their type default (0, 0.0, null or
    /// DateTime.MinValue), except city and street, which start at -1.
    /// </summary>
    [DataContract]
    public class ProfileResponse
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string surname { get; set; }
        [DataMember]
        public string name { get; set; }
        /// <summary>
        /// Starts at -1 so an unassigned city is sent as -1 rather than as 0. It is sent under the
        /// key "city", matching ProfileRequest.
        /// </summary>
        [DataMember(Name = "city")] 
        public int city_id { get; set; } = -1;

        [DataMember]
        public string tel { get; set; }
        [DataMember]
        public string email { get; set; }
        [DataMember]
        public DateTime datecreate { get; set; }
        [DataMember]
        public int type { get; set; }
        /// <summary>
        /// Starts at -1 like city_id and is sent under the key "street".
        /// </summary>
        [DataMember(Name = "street")] 
        public int street_id { get; set; } = -1;

        [DataMember]
        public string address { get; set; }
        [DataMember]
        public int gender { get; set; }
        [DataMember]
        public string mobtel { get; set; }
        [DataMember]
        public string house { get; set; }
        [DataMember]
        public string flat { get; set; }
        [DataMember]
        public double gmlat { get; set; }
        [DataMember]
        public double gmlng { get; set; }
        /// <summary>
        /// A DateTime, unlike the string in ProfileRequest, so an unset birthday appears as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime birthday { get; set; }
        [DataMember]
        public int type_id { get; set; }
        [DataMember]
        public int category_id { get; set; }
        [DataMember]
        public string door_code { get; set; }
        [DataMember]
        public int entrance { get; set; }
        [DataMember]
        public string block { get; set; }
    }

    #region Streets
    /// <summary>
    /// One street with its city id. distr and type are nullable, while distrname and typename carry
    /// their names.
    /// </summary>
    [Serializable]
    public class LineStreets
    {
        public int id { get; set; }

        public string name { get; set; }

        public int city { get; set; }

        public int? distr { get; set; }

        public string distrname { get; set; }

        public int? type { get; set; }

        public string typename { get; set; }
    }

    /// <summary>
    /// A count and a list of LineStreets. As with the other list wrappers, count is set by the code
    /// that fills the list.
    /// </summary>
    [Serializable]
    public class Streets
    {
        public int count { get; set; }

        public List<LineStreets> list { get; set; }
        public string elapsedtime { get; set; }

    }
    #endregion
}
