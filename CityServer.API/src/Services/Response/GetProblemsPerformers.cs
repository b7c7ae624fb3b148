/*
 * Same shape as BotGetProblemsResponse, except that Items holds kp_problems entities directly
 * rather than Item values; IsOuter still defaults to false.
 */
using CityServer.API.Core;
using CityServer.DAL.Entity;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    [DataContract]
    public class GetProblemsPerformers : BotBaseResponse
    {
        [DataMember]
        public bool IsOuter { get; set; } = false;

        [DataMember]
        public IEnumerable<kp_problems> Items { get; set; }

        [DataMember]
        public string Msg { get; set; }    
    }
}
