using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record with an Int32 idtypetex and a nametype string; id is inherited.
    /// </summary>
    public class gps_typetexnika : BaseEntity<Int32>
    {

        public System.Int32 idtypetex { get; set; }
        public System.String nametype { get; set; }
    

    }

}
