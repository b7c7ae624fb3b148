/*
 * Child record of gps_marshrut through idmarsh, with idflpl, nameflpl, opisflpl, serversave and a
 * denzagrposl DateTime; id is inherited.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gps_marshsostposle : BaseEntity<Int32>
    {

        public System.Int32 idflpl { get; set; }
        public gps_marshrut idmarsh { get; set; }
        public System.String nameflpl { get; set; }
        public System.String opisflpl { get; set; }
        public System.Int32 serversave { get; set; }
        public System.DateTime denzagrposl { get; set; }
    

    }

}
