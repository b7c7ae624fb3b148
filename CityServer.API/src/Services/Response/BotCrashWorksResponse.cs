using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CityServer.API.Core;

namespace CityServer.API.Services.Response
{
    /// <summary>
    /// Ответ на запрос аварийных работ
    /// </summary>
    [DataContract]
    public class BotCrashWorksResponse : BotBaseResponse
    {
        /// <summary>
        /// Список аварийных работ
        /// </summary>
        [DataMember]
        public IEnumerable<CrashWork> Items { get; set; }
    }

    /// <summary>
    /// Аварийные работы
    /// </summary>
    [DataContract]
    public class CrashWork
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// Тип работ
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// Объект
        /// </summary>
        [DataMember]
        public string Object { get; set; }

        /// <summary>
        /// Адрес (служебный)
        /// </summary>
        public string address { get; set; }

        /// <summary>
        /// Тип улицы (служебный)
        /// </summary>
        public string street_type { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        [DataMember]
        public string Address => street_type + " " + address?.Split(':')?[1];

        /// <summary>
        /// Номера домов
        /// </summary>
        [DataMember]
        public string Houses { get; set; }

        /// <summary>
        /// Проблема
        /// </summary>
        [DataMember]
        public string Problem { get; set; }

        /// <summary>
        /// Причина неисправности
        /// </summary>
        [DataMember]
        public string Reason { get; set; }


        /// <summary>
        /// Внутренний атрибут
        /// </summary>

        public DateTime _StartDate { get; set; }
        /// <summary>
        /// Внутренний атрибут
        /// </summary>
        public TimeSpan _StartTime { get; set; }
        /// <summary>
        /// Дата начала работ
        /// </summary>
        [DataMember]

        public string StartDate => _StartDate.ToString("dd.MM.yyyy");
        /// <summary>
        /// Время начала работ
        /// </summary>
        [DataMember]
        public string StartTime
        {
            // Only the time of day is used: the offset is added to today's date to format it, so
            // "HH:mm" for 9.5 hours gives "09:30". An offset of a day or more wraps past midnight.
            get
            {
                var dt = DateTime.Today;
                dt = dt.Add(_StartTime);

                return dt.ToString("HH:mm");
            }
        }


        /// <summary>
        /// Внутренний атрибут
        /// </summary>
        public DateTime _EndDatePlan { get; set; }
        /// <summary>
        /// Внутренний атрибут
        /// </summary>
        public TimeSpan _EndTimePlan { get; set; }
        /// <summary>
        /// Планируемая дата окончания работ
        /// </summary>
        [DataMember]
        public string EndDatePlan => _EndDatePlan.ToString("dd.MM.yyyy");
        /// <summary>
        /// Планируемое время окончания работ
        /// </summary>
        [DataMember]
        public string EndTimePlan
        {
            // Same time-of-day formatting as StartTime; the plan date itself comes from
            // EndDatePlan.
            get
            {
                var dt = DateTime.Today;
                dt = dt.Add(_EndTimePlan);

                return dt.ToString("HH:mm");
            }
        }

        /// <summary>
        /// Комментарий
        /// </summary>
        [DataMember]
        public string Note { get; set; }

        /// <summary>
        /// Признак аварийных работ
        /// </summary>
        [DataMember]
        public bool Emergency { get; set; }
    }
}
