using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Обращение пользователя
    /// </summary>
    [DataContract]
    public class Appeal
    {
        /// <summary>
        /// идентификатор
        /// </summary>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Дата создания
        /// </summary>
        [DataMember]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// Краткая проблема
        /// </summary>
        [DataMember]
        public string Problem { get; set; }

        /// <summary>
        /// Причина неисправности
        /// </summary>
        [DataMember]
        public string Reason { get; set; }

        /// <summary>
        /// Регион
        /// </summary>
        [DataMember]
        public int? RegionId { get; set; }

        /// <summary>
        /// Регион
        /// </summary>
        [DataMember]
        public string Region { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [DataMember]
        public int? CityId { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [DataMember]
        public string City { get; set; }

        /// <summary>
        /// Улица
        /// </summary>
        [DataMember]
        public int? StreetId { get; set; }

        /// <summary>
        /// Улица
        /// </summary>
        [DataMember]
        public string Street { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        [DataMember]
        public string Address { get; set; }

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
        /// Текст проблемы
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Показывать на сайте
        /// </summary>
        [DataMember]
        public bool ShowOnSite { get; set; }

        /// <summary>
        /// Фотографии "до"
        /// </summary>
        [DataMember]
        public IEnumerable<string> PhotosBefore { get; set; }

        /// <summary>
        /// Фотографии "после"
        /// </summary>
        [DataMember]
        public IEnumerable<string> PhotosAfter { get; set; }

        /// <summary>
        /// Ответы
        /// </summary>
        [DataMember]
        public IEnumerable<Answer> Answers { get; set; }

        /// <summary>
        /// Ответ коммуналки клиенту
        /// </summary>
        [DataMember]
        public string ClientResult { get; internal set; }
    }
}
