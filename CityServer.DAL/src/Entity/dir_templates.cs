/*
 * Record keyed by an overridden Int32 id that stores a name and a text string under an Int32
 * template_group value.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class dir_templates : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.Int32 template_group { get; set; }
        public System.String name { get; set; }
        public System.String text { get; set; }
    

    }

}
