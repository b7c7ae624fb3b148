using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Pairs a KpID with a ProblemID; id is inherited from BaseEntity&lt;Int32&gt;.
    /// </summary>
    public class kp_problems : BaseEntity<Int32>
    {

        public System.Int32 KpID { get; set; }
        public System.Int32 ProblemID { get; set; }
    

    }

}
