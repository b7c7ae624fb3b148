using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос геолокации
    /// </summary>
    [DataContract]
    public class BotGeoLocationResponse
    {
        /// <summary>
        /// Код улицы
        /// </summary>
        [DataMember]
        public int StreetId { get; set; }

        /// <summary>
        /// Улица
        /// </summary>
        [DataMember]
        public string StreetName { get; set; }

        /// <summary>
        /// Дом
        /// </summary>
        [DataMember]
        public string House { get; set; }

        /// <summary>
        /// Квартира
        /// </summary>
        [DataMember]
        public string Flat { get; set; }

        /// <summary>
        /// Результат выполнения
        /// </summary>
        [DataMember]
        public string Status { get; set; }
    }
}
