using CityServer.API.Core;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ получения данных пользователя
    /// </summary>
    [DataContract]
    public class BotGetUserResponse : BotBaseResponse
    {
        /// <summary>
        /// Имя
        /// </summary>
        [DataMember]
        public string FirstName { get; set; }

        /// <summary>
        /// Отчество
        /// </summary>
        [DataMember]
        public string MiddleName { get; set; }

        /// <summary>
        /// Фамилия
        /// </summary>
        [DataMember]
        public string LastName { get; set; }

        /// <summary>
        /// Пол
        /// </summary>
        [DataMember]
        public string Gender { get; set; }

        /// <summary>
        /// Телефон
        /// </summary>
        [DataMember]
        public string Phone { get; set; }

        /// <summary>
        /// Region code; null when the user has no region set, with Region holding its name.
        /// </summary>
        [DataMember]
        public int? RegionId { get; set; }

        /// <summary>
        /// Регион
        /// </summary>
        [DataMember]
        public string Region { get; set; }

        /// <summary>
        /// City code; null when not set, with City holding its name.
        /// </summary>
        [DataMember]
        public int? CityId { get; set; }
        /// <summary>
        /// Город
        /// </summary>
        [DataMember]
        public string City { get; set; }

        /// <summary>
        /// Street code; null when not set, with Street holding its name. House, Flat and Address
        /// carry the rest of the address as free text.
        /// </summary>
        [DataMember]
        public int? StreetId { get; set; }
        /// <summary>
        /// Улица
        /// </summary>
        [DataMember]
        public string Street { get; set; }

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
        /// Адрес
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// Пароль
        /// </summary>
        [DataMember]
        public string Password { get; set; }
    }
}
