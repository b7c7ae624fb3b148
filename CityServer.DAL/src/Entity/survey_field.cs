using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with name and about strings, an Int64 template_id and a
    /// nullable Int32 type_id.
    /// </summary>
    public class survey_field : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.String name { get; set; }
        public System.String about { get; set; }
        public System.Int64 template_id { get; set; }
        public Nullable<System.Int32> type_id { get; set; }
    

    }

}
