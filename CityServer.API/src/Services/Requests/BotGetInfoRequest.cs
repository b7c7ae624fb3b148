/*
 * Input with a string guest id, a nullable parent id and a language string; the Description
 * attributes attach text to the first two members that reflection-based tools can read.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;

namespace CityServer.API.Services.Requests
{
    public class BotGetInfoRequest
    {
        [DataMember]
        [Description("guest id from guest table, which contains info about guest ")]
        public string GuestId { get; set; }

        [DataMember]
        [Description("parent id contains dictionaty of info types ")]
        public int? ParentId { get; set; }

        [DataMember]
        public string Lang { get; set; }
    }
}
