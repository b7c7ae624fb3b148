using CityServer.API.Core;
using CityServer.API.Services.Response;
using CityServer.DAL.Entity;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос информации
    /// </summary>
    [DataContract]
    public class BotInfoResponse : BotBaseResponse
    {
        /// <summary>
        /// Список информации
        /// </summary>
        [DataMember]
        public IEnumerable<Info> Items { get; set; }
    }
    /// <summary>
    /// Информация
    /// </summary>
    [DataContract]
    public class Info
    {
        /// <summary>
        /// Код в системе
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Код родительской записи
        /// </summary>
        [DataMember]
        public int? ParentId { get; set; }

        /// <summary>
        /// Заголовок
        /// </summary>
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Наименование типа записи
        /// </summary>
        [DataMember]
        public string Url { get; set; }

        /// <summary>
        /// Текст записи
        /// </summary>
        [DataMember]
        public string Description { get; set; }
    }
}
