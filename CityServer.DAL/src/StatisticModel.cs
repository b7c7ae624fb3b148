/*
 * Result shapes for statistics queries. Each Statistic*Model class pairs a count and an
 * elapsedtime string with a list of line objects. The *LineSQL classes form an inheritance chain:
 * each one adds fields to the city-level StatisticAgCLineSQL, so a derived row also carries every
 * base member. count is a separate property, and nothing here ties it to the list's length.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace CityServer.DAL
{
    [DataContract]
    public class StatisticLine
    {
        [DataMember]
        public string problem { get; set; }
        [DataMember]
        public string cause { get; set; }
        [DataMember]
        public string city { get; set; }
        [DataMember]
        public string distr { get; set; }
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public int problem_id { get; set; }
        [DataMember]
        public int cause_id { get; set; }
    }

    [DataContract]
    public class StatisticModel
    {
        /// <summary>
        /// The constructor creates the list and the setter is private, so callers fill the list
        /// with Add instead of replacing it. DataContractSerializer does not run constructors when
        /// it deserializes, so a payload without list leaves it null.
        /// </summary>
        public StatisticModel() { list = new List<StatisticLine>(); }
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<StatisticLine> list { get; private set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    [DataContract]
    public class StatisticCPDLine
    {
        [DataMember]
        public string city { get; set; }
        [DataMember]
        public string distr { get; set; }
        [DataMember]
        public int count { get; set; }
        /// <summary>
        /// date is a non-nullable DateTime, so a line that never sets it holds DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime date { get; set; }
    }

    [DataContract]
    public class StatisticCPDModel
    {
        public StatisticCPDModel() { list = new List<StatisticCPDLine>(); }
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<StatisticCPDLine> list { get; private set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    [DataContract]
    public class StatisticPCLine
    {
        [DataMember]
        public string city { get; set; }
        [DataMember]
        public string distr { get; set; }
        [DataMember]
        public int count { get; set; }
    }

    [DataContract]
    public class StatisticPCModel
    {
        public StatisticPCModel() { list = new List<StatisticPCLine>(); }
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<StatisticPCLine> list { get; private set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Root of the row hierarchy: a count with the city id and name.
    /// </summary>
    [DataContract]
    public class StatisticAgCLineSQL
    {
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public int cityid { get; set; }
        [DataMember]
        public string city { get; set; }
    }

    /// <summary>
    /// Adds a nullable date to a city-level row, so a row with no date holds null.
    /// </summary>
    [DataContract]
    public class StatisticAgCDtLineSQL : StatisticAgCLineSQL
    {
        [DataMember]
        public DateTime? date { get; set; }
    }

    /// <summary>
    /// Adds the district id and name. StatisticAgDDtLineSQL and StatisticLineSQL build on this
    /// level.
    /// </summary>
    [DataContract]
    public class StatisticAgDLineSQL : StatisticAgCLineSQL
    {
        [DataMember]
        public int distrid { get; set; }
        [DataMember]
        public string distr { get; set; }
    }

    /// <summary>
    /// District-level row with a nullable date added.
    /// </summary>
    [DataContract]
    public class StatisticAgDDtLineSQL : StatisticAgDLineSQL
    {
        [DataMember]
        public DateTime? date { get; set; }
    }

    /// <summary>
    /// City-level row with problem and cause ids and names. StatisticLineSQL adds the same four
    /// fields at district level.
    /// </summary>
    [DataContract]
    public class StatisticLineCSQL : StatisticAgCLineSQL
    {
        [DataMember]
        public int problemid { get; set; }
        [DataMember]
        public int causeid { get; set; }
        [DataMember]
        public string problem { get; set; }
        [DataMember]
        public string cause { get; set; }
    }

    /// <summary>
    /// When this class is serialized as a data contract, the inherited members are written before
    /// the problem and cause fields declared here.
    /// </summary>
    [DataContract]
    public class StatisticLineSQL : StatisticAgDLineSQL
    {
        [DataMember]
        public int problemid { get; set; }
        [DataMember]
        public int causeid { get; set; }
        [DataMember]
        public string problem { get; set; }
        [DataMember]
        public string cause { get; set; }
    }

    /// <summary>
    /// Unlike StatisticModel, list here has a public setter and no constructor creates it, so it is
    /// null until assigned.
    /// </summary>
    [DataContract]
    public class StatisticSQLModel
    {
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<StatisticLineSQL> list { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    [DataContract]
    public class StatisticSQLCModel
    {
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<StatisticLineCSQL> list { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// Like the three models below, this class has no [DataContract]. Its list holds city-level
    /// rows and is null until assigned.
    /// </summary>
    public class StatisticSQLAgCModel
    {
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<StatisticAgCLineSQL> list { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// list holds district-level rows and is null until assigned.
    /// </summary>
    public class StatisticSQLAgDModel
    {
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<StatisticAgDLineSQL> list { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }

    /// <summary>
    /// list holds district-level rows with a nullable date.
    /// </summary>
    public class StatisticSQLAgDDtModel
    {
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<StatisticAgDDtLineSQL> list { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }
    
    /// <summary>
    /// list holds city-level rows with a nullable date.
    /// </summary>
    public class StatisticSQLAgCDtModel
    {
        [DataMember]
        public int count { get; set; }
        [DataMember]
        public List<StatisticAgCDtLineSQL> list { get; set; }
        [DataMember]
        public string elapsedtime { get; set; }
    }
}
