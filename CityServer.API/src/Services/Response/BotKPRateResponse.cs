using CityServer.API.Core;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос категорий оценки работы КП 
    /// </summary>
    [DataContract]
    public class BotKPRateResponse : BotBaseResponse
    {
        /// <summary>
        /// Список категорий
        /// </summary>
        [DataMember]
        public IEnumerable<KPRate> Items { get; set; }
    }
    /// <summary>
    /// Категория оценки работы КП 
    /// </summary>
    [DataContract]
    public class KPRate
    {
        /// <summary>
        /// Код категории
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Наименование категории
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Признак возможности оценки категории
        /// </summary>
        [DataMember]
        public bool CanVote { get; set; }
    }
}
