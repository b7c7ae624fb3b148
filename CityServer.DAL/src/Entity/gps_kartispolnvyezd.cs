/*
 * Record with Int32 indef and idreftexnmar values and a dateispoln DateTime; id is inherited, not
 * overridden.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gps_kartispolnvyezd : BaseEntity<Int32>
    {

        public System.Int32 indef { get; set; }
        public System.Int32 idreftexnmar { get; set; }
        public System.DateTime dateispoln { get; set; }
    

    }

}
