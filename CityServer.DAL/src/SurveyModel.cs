/*
 * Data contracts for surveys. A SurveyModel holds SurveyField questions, and each question holds
 * SurveyVariant options. SurveyLine and SurveyList form a summary listing, and SurveyStatModel
 * carries per-variant counts. The classes that hold lists create them in the constructor and offer
 * SetNewList to recreate a list that was left null.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace CityServer.DAL
{
    /*Вариант ответа на вопрос в анкете*/
    [DataContract]
    public class SurveyVariant
    {
        [DataMember]
        public long id { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string about { get; set; }
        [DataMember]
        public Boolean is_checked { get; set; }
    }

    /*Вопрос с возможными вариантами для поля анкеты*/
    [DataContract]
    public class SurveyField
    {
        /// <summary>
        /// The constructor makes variants non-null. DataContractSerializer builds objects without
        /// running constructors, though, so after deserialization variants is null if the payload
        /// lacked it. SetNewList then assigns an empty list and leaves an existing one unchanged.
        /// </summary>
        public SurveyField() { variants = new List<SurveyVariant>(); }
        public void SetNewList() { if (variants == null) variants = new List<SurveyVariant>(); }

        [DataMember]
        public long id { get; set; }
        [DataMember]
        public int type_id { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string about { get; set; }
        /// <summary>
        /// The private setter lets outside code add to variants but not swap the list.
        /// </summary>
        [DataMember]
        public List<SurveyVariant>           variants { get; private set; }
    }

    /*Статистика по однойй строке статистики по анкете*/
    [DataContract]
    public class SurveyStatLine
    {
        [DataMember]
        public long template_id { get; set; }
        [DataMember]
        public long field_id { get; set; }
        [DataMember]
        public long variant_id { get; set; }
        [DataMember]
        public string survey { get; set; }
        [DataMember]
        public string field { get; set; }
        [DataMember]
        public string variant { get; set; }
        [DataMember]
        public int count { get; set; }
        /// <summary>
        /// check_it is nullable, so a line may carry no value for it, unlike the non-nullable
        /// count.
        /// </summary>
        [DataMember]
        public int? check_it { get; set; }
    }

    /*Статистика по анкете*/
    [DataContract]
    public class SurveyStatModel
    {
        /// <summary>
        /// This constructor leaves stat null and the class has no SetNewList, so stat must be
        /// assigned before lines are added.
        /// </summary>
        public SurveyStatModel() { }
        [DataMember]
        public List<SurveyStatLine> stat { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /*Анкета - данные*/
    [DataContract]
    public class SurveyModel
    {
        public SurveyModel() { fields = new List<SurveyField>(); }
        /// <summary>
        /// Same pattern as SurveyField: SetNewList creates an empty fields list only when fields is
        /// null.
        /// </summary>
        public void SetNewList() { if (fields == null) fields = new List<SurveyField>(); }

        [DataMember]
        public long id { get; set; }
        /// <summary>
        /// Dates are carried as strings, so their format comes from whoever fills the model, not
        /// from this contract.
        /// </summary>
        [DataMember]
        public string create_date { get; set; }
        [DataMember]
        public string from_date { get; set; }
        [DataMember]
        public string to_date { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string about { get; set; }
        /// <summary>
        /// is_active and complete are nullable here. In SurveyLine they are plain bool, where an
        /// unset value is false.
        /// </summary>
        [DataMember]
        public bool? is_active { get; set; }
        [DataMember]
        public bool? complete { get; set; }
        [DataMember]
        public List<SurveyField>            fields { get; private set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /*Анкета - строка по аутентификации*/
    [DataContract]
    public class SurveyLine
    {
        [DataMember]
        public long id { get; set; }
        [DataMember]
        public string create_date { get; set; }
        [DataMember]
        public string from_date { get; set; }
        [DataMember]
        public string to_date { get; set; }
        [DataMember]
        public string used_date { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string about { get; set; }
        [DataMember]
        public bool is_active { get; set; }
        [DataMember]
        public bool used { get; set; }
        [DataMember]
        public bool complete { get; set; }
    }

    /*Список анкет для редакции*/
    [DataContract]
    public class SurveyList
    {
        public SurveyList() { surveys = new List<SurveyLine>(); }
        /// <summary>
        /// Same null guard as the other SetNewList methods, applied to surveys.
        /// </summary>
        public void SetNewList() { if (surveys == null) surveys = new List<SurveyLine>(); }

        /// <summary>
        /// count is stored separately and is not computed from the length of surveys.
        /// </summary>
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<SurveyLine> surveys { get; private set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

}
