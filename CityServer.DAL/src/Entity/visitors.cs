using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with surname and name, date_reg, response_user and
    /// response_number, office, mission, staff, organization, photo and document strings, and a
    /// pass_date with pass_days.
    /// </summary>
    public class visitors : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.String surname { get; set; }
        public System.String name { get; set; }
        public System.DateTime date_reg { get; set; }
        public System.Int32 response_user { get; set; }
        public System.String response_number { get; set; }
        public System.String default_office { get; set; }
        public System.String mission { get; set; }
        /// <summary>
        /// pass_date is non-nullable, so it holds DateTime.MinValue, not null, when never assigned.
        /// </summary>
        public System.DateTime pass_date { get; set; }
        public System.Int32 pass_days { get; set; }
        public System.String staff { get; set; }
        public System.String organization { get; set; }
        /// <summary>
        /// vip and unlimpass are plain Int32 values, not bools, so any integer can be stored.
        /// </summary>
        public System.Int32 vip { get; set; }
        public System.String photo { get; set; }
        public System.Int32 unlimpass { get; set; }
        public System.Int32 cur_creator { get; set; }
        public System.String document { get; set; }
    

    }

}
