using CityServer.API.Core;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос поиска улиц Bot
    /// </summary>
    [DataContract]
    public class BotSearchStreetsResponse : BotBaseResponse
    {
        /// <summary>
        /// Список улиц
        /// </summary>
        [DataMember]
        public IEnumerable<Street> Streets { get; set; }
    }

    /// <summary>
    /// Улица
    /// </summary>
    [DataContract]
    public class Street
    {
        /// <summary>
        /// Код улицы
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Наименование улицы
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Код типа улицы
        /// </summary>
        [DataMember]
        public int TypeId { get; set; }

        /// <summary>
        /// Тип улицы
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// Код района
        /// </summary>
        [DataMember]
        public int DistrictId { get; set; }

        /// <summary>
        /// Район
        /// </summary>
        [DataMember]
        public string District { get; set; }

        /// <summary>
        /// Код города
        /// </summary>
        [DataMember]
        public int CityId { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [DataMember]
        public string City { get; set; }
    }
}
