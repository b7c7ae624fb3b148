using CityServer.API.Core;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос проверки электронного адреса
    /// </summary>
    [DataContract]
    public class BotCheckEmailResponse : BotBaseResponse
    {
        /// <summary>
        /// Электронный адрес зарегистрирован в системе - True, нет - False
        /// </summary>
        [DataMember]
        public bool Registration { get; set; }
    }
}
