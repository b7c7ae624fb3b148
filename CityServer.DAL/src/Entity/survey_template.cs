using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with create_date, a from_date and to_date pair, name,
    /// about and lang strings and a client_id.
    /// </summary>
    public class survey_template : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.DateTime create_date { get; set; }
        public System.DateTime from_date { get; set; }
        public System.DateTime to_date { get; set; }
        public System.String name { get; set; }
        public System.String about { get; set; }
        public System.String lang { get; set; }
        public System.Int32 client_id { get; set; }
        /// <summary>
        /// city_id and is_active are nullable; is_active as bool? has three states, true, false or
        /// null.
        /// </summary>
        public Nullable<System.Int32> city_id { get; set; }
        public Nullable<System.Boolean> is_active { get; set; }
    

    }

}
