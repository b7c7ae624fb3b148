using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with name and about strings and an Int64 field_id.
    /// </summary>
    public class survey_variant : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.String name { get; set; }
        public System.String about { get; set; }
        public System.Int64 field_id { get; set; }
    

    }

}
