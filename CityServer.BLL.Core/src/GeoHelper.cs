using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace CityServer.BLL.Core
{
    /// <summary>
    /// Geocoding over the Visicom data API at the base URL of the appSettings key "GeocoderUrl"
    /// (with "VisicomKey"): forward search of an address or a settlement gives its geo_centroid,
    /// reverse search ("near") gives the feature whose properties hold settlement, street and name.
    /// Coordinates come back as {lat, lng}, {0, 0} when nothing is found.
    /// </summary>
    public static class GeoHelper
    {
        private static string Search(string lang, string category, string query)
        {
            var url = (ConfigurationManager.AppSettings["GeocoderUrl"] ?? string.Empty).TrimEnd('/')
                + "/" + (lang ?? "uk") + "/search/" + category + ".json?" + query
                + "&country=UA&limit=1&key=" + Uri.EscapeDataString(ConfigurationManager.AppSettings["VisicomKey"] ?? string.Empty);
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
                return client.DownloadString(url);
        }

        private static double?[] Centroid(string json)
        {
            var coordinates = JObject.Parse(json).SelectToken("geo_centroid.coordinates") as JArray;
            if (coordinates == null || coordinates.Count < 2)
                return new double?[] { 0, 0 };
            return new double?[] { (double)coordinates[1], (double)coordinates[0] };
        }

        public static double?[] getvcomcitycoord(string city, ref string log, string lang = "uk")
        {
            try
            {
                return Centroid(Search(lang, "adm_settlement", "text=" + Uri.EscapeDataString(city ?? string.Empty)));
            }
            catch (Exception ex)
            {
                log += ex.Message;
                Logger.TraceLogST("getvcomcitycoord(" + city + "): " + ex.Message);
                return new double?[] { 0, 0 };
            }
        }

        public static double?[] getvcomcoord(string city, string district, string street, string house, string lang = "uk")
        {
            var address = string.Join(", ", new[] { city, district, street, house }.Where(p => !string.IsNullOrWhiteSpace(p)));
            try
            {
                return Centroid(Search(lang, "adr_address", "text=" + Uri.EscapeDataString(address)));
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("getvcomcoord(" + address + "): " + ex.Message);
                return new double?[] { 0, 0 };
            }
        }

        /// <summary>
        /// The address feature nearest to the point, as the JSON text of the reply ("{}" on failure).
        /// </summary>
        public static string GetVcomAddress(float lat, float lng, bool log)
        {
            try
            {
                var json = Search("uk", "adr_address", "near=" + Point(lng) + "," + Point(lat));
                if (log) Logger.TraceLogST("GetVcomAddress: " + json);
                return json;
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("GetVcomAddress: " + ex.Message);
                return "{}";
            }
        }

        /// <summary>
        /// The nearest address as one line: settlement, street type and street, house ("" when nothing
        /// is found), e.g. "Полтава, вул. Соборності, 10".
        /// </summary>
        public static string GetLanrabexAddress(double lat, double lng, bool log)
        {
            try
            {
                var json = Search("uk", "adr_address", "near=" + Point(lng) + "," + Point(lat));
                if (log) Logger.TraceLogST("GetLanrabexAddress: " + json);
                var properties = JObject.Parse(json)["properties"];
                if (properties == null)
                    return string.Empty;
                return string.Join(", ", new[] { (string)properties["settlement"], ((string)properties["street_type"] + " " + (string)properties["street"]).Trim(), (string)properties["name"] }
                    .Where(p => !string.IsNullOrWhiteSpace(p)));
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("GetLanrabexAddress: " + ex.Message);
                return string.Empty;
            }
        }

        private static string Point(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
