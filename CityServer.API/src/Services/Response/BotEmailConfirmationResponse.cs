using CityServer.API.Core;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос подтверждения адреса электронной почты
    /// </summary>
    [DataContract]
    public class BotEmailConfirmationResponse : BotBaseResponse
    {
        /// <summary>
        /// Код подтверждения
        /// </summary>
        [DataMember]
        public string Code { get; set; }

        /// <summary>
        /// Код пользователя
        /// </summary>
        [DataMember]
        public int UserId { get; set; }
    }
}
