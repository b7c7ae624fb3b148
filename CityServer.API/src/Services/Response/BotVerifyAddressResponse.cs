using CityServer.API.Core;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос проверки адреса Bot
    /// </summary>
    [DataContract]
    public class BotVerifyAddressResponse : BotBaseResponse
    {
        /// <summary>
        /// Признак корректности адреса
        /// </summary>
        [DataMember]
        public bool Correct { get; set; }
    }
    /// <summary>
    /// Категория
    /// </summary>
    [DataContract]
    public class Item
    {
        /// <summary>
        /// Ид категории
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Ставка за кв.м. отапливаемой площади
        /// </summary>
        [DataMember]
        public int? Reglament { get; set; }

        /// <summary>
        /// Ставка за кв.м. жилой площади
        /// </summary>
        [DataMember]
        public int? Recount { get; set; }

        /// <summary>
        /// Изображение
        /// </summary>
        [DataMember]
        public string Image { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        [DataMember]
        public string About { get; set; }
    }
}
