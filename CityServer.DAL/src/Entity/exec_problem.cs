/*
 * Pairs a problem_id with an exec_id and does not override id, so it uses the id declared by
 * BaseEntity<Int32>.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class exec_problem : BaseEntity<Int32>
    {

        public System.Int32 problem_id { get; set; }
        public System.Int32 exec_id { get; set; }
    

    }

}
