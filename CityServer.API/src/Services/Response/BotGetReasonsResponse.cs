using CityServer.API.Core;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос причин обращения
    /// </summary>
    [DataContract]
    public class BotGetReasonsResponse : BotBaseResponse
    {
        /// <summary>
        /// Указывает, что тип проблемы является внешним 
        /// </summary>
        [DataMember]
        public bool IsOuter { get; set; } = false;

        /// <summary>
        /// Список причин обращений
        /// </summary>
        [DataMember]
        public IEnumerable<ReasonInfo> Items { get; set; }

        /// <summary>
        /// Результирующее сообщение
        /// </summary>
        [DataMember]
        public string Msg { get; set; }
    }
    /// <summary>
    /// Причина обращения
    /// </summary>
    [DataContract]
    public class ReasonInfo
    {
        /// <summary>
        /// Код в системе
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
