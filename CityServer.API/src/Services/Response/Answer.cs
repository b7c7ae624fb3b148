using System;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ по причине обращения
    /// </summary>
    [DataContract]
    public class Answer
    {
        /// <summary>
        /// Дата добавления ответа
        /// </summary>
        [DataMember]
        public DateTime? DateCreate { get; set; }

        /// <summary>
        /// Текст ответа
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Оценка обращения пользователем (при наличии)
        /// </summary>
        [DataMember]
        public int? Score { get; set; }
    }
}
