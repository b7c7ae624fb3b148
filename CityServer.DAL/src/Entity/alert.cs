/*
 * Entity for an alert row, keyed by a long id that overrides BaseEntity's. from_date, to_date,
 * city_id, type_id and is_alarm are nullable. create_date and client_id always hold a value.
 */
using System;

// ReSharper disable CheckNamespace
namespace CityServer.DAL.Entity
// ReSharper restore CheckNamespace
{
    public class alert : BaseEntity<long>
    {
        public override long id { get; set; }
        public DateTime create_date { get; set; }
        public DateTime? from_date { get; set; }
        public DateTime? to_date { get; set; }
        public string text { get; set; }
        public string content { get; set; }
        public string lang { get; set; }
        public int client_id { get; set; }
        public int? city_id { get; set; }
        public int? type_id { get; set; }
        public bool? is_alarm { get; set; }
    }
}
