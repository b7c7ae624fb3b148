/*
 * Entity keyed by an int id from BaseEntity. It holds a user id, token and apikey strings, a
 * timesess timestamp and a type_of string.
 */
using System;

// ReSharper disable CheckNamespace
namespace CityServer.DAL.Entity
// ReSharper restore CheckNamespace
{
    public class api_sess : BaseEntity<int>
    {
        public override int id { get; set; }
        public int userid { get; set; }
        public string token { get; set; }
        public string apikey { get; set; }
        public DateTime timesess { get; set; }
        public string type_of { get; set; }
    }
}
