using CityServer.API.Core;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос регистрации пользователя
    /// </summary>
    [DataContract]
    public class BotRegisterResponse : BotBaseResponse
    {
        /// <summary>
        /// Идентификатор пользователя
        /// </summary>
        [DataMember]
        public int UserId { get; set; }
    }
}
