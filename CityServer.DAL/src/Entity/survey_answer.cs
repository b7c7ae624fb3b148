using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id tying a client_id to a template_id, field_id and
    /// variant_id with a create_date; city_id and check_it are nullable.
    /// </summary>
    public class survey_answer : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.DateTime create_date { get; set; }
        public System.Int32 client_id { get; set; }
        public System.Int64 template_id { get; set; }
        public System.Int64 field_id { get; set; }
        public System.Int64 variant_id { get; set; }
        public Nullable<System.Int32> city_id { get; set; }
        public Nullable<System.Int32> check_it { get; set; }
    

    }

}
