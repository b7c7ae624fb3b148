/*
 * Record keyed by an overridden Int32 id with code and name strings and an Int32 last_exec value.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class dir_treat_quest : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String code { get; set; }
        public System.String name { get; set; }
        public System.Int32 last_exec { get; set; }
    

    }

}
