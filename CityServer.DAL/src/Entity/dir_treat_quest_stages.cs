/*
 * Record keyed by an overridden Int32 id that holds two strings, name and name_to.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class dir_treat_quest_stages : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.String name_to { get; set; }
    

    }

}
