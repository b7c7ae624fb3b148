/*
 * Child record of gps_marshrut through idefmarsh, with idfldo, namefldo, opisfldo, saveserver and
 * a datazagrdo DateTime; id is inherited.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gps_marshsostdo : BaseEntity<Int32>
    {

        public System.Int32 idfldo { get; set; }
        public gps_marshrut idefmarsh { get; set; }
        public System.String namefldo { get; set; }
        public System.String opisfldo { get; set; }
        public System.Int32 saveserver { get; set; }
        public System.DateTime datazagrdo { get; set; }
    

    }

}
