using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// History row with an Int32 reg_num, a date, Int32 handled_by and transferred_to values,
    /// what_done text and a comment; id is inherited.
    /// </summary>
    public class office_history : BaseEntity<Int32>
    {

        public System.Int32 reg_num { get; set; }
        public System.DateTime date { get; set; }
        public System.Int32 handled_by { get; set; }
        public System.String what_done { get; set; }
        public System.Int32 transferred_to { get; set; }
        public System.String comment { get; set; }
    

    }

}
