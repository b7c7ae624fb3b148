/*
 * Response that extends BotBaseResponse with an IsOuter flag defaulting to false, a sequence of
 * Item values and a message string.
 */
using CityServer.API.Core;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    [DataContract]
    public class BotGetProblemsResponse : BotBaseResponse
    {
        [DataMember]
        public bool IsOuter { get; set; } = false;

        [DataMember]
        public IEnumerable<Item> Items { get; set; }

        [DataMember]
        public string Msg { get; set; }
    }
}
