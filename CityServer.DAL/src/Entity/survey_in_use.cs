using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with create_date, client_id, an Int64 template_id and a
    /// Boolean complete value.
    /// </summary>
    public class survey_in_use : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.DateTime create_date { get; set; }
        public System.Int32 client_id { get; set; }
        public System.Int64 template_id { get; set; }
        public System.Boolean complete { get; set; }
    

    }

}
