using CityServer.API.Core;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ из процедуры проверки уникальности номера телефона
    /// </summary>
    [DataContract]
    public class BotValidatePhoneResponse : BotBaseResponse
    {
        /// <summary>
        /// Признак уникальности полей
        /// </summary>
        [DataMember]
        public bool IsUniq { get; set; }
    }

    /// <summary>
    /// Запрос проверки телефона BOT
    /// </summary>
    [DataContract]
    public class BotValidatePhoneRequest
    {
        /// <summary>
        /// Phone number to check for uniqueness; the field name is lowercase as in the request
        /// JSON.
        /// </summary>
        [DataMember]
        public string phoneNumber { get; set; }
    }
}
