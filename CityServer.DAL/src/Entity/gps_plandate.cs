/*
 * Record with Int32 idplandate and indeftrmarsh values and a dateraboty DateTime; id is inherited.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gps_plandate : BaseEntity<Int32>
    {

        public System.Int32 idplandate { get; set; }
        public System.Int32 indeftrmarsh { get; set; }
        public System.DateTime dateraboty { get; set; }
    

    }

}
