using CityServer.API.Core;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос актуальных обращений пользователя
    /// </summary>
    [DataContract]
    public class BotActualRequestsResponse : BotBaseResponse
    {
        /// <summary>
        /// Обращения пользователя
        /// </summary>
        [DataMember]
        public IEnumerable<Appeal> Requests { get; set; }
    }
}
