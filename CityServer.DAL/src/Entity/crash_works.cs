/*
 * Holds one works record keyed by a long id: type and obj_id, address and house strings, author
 * and closing details, three date/time pairs (date/time, date_end_plan/time_end_plan,
 * date_end/time_end), problem and cause ids, and show and emergency flags. Unlike contact_center,
 * these dates and times are non-nullable, so an unset one reads default(DateTime) or TimeSpan.Zero
 * rather than null. street_id is the only nullable value type.
 */
namespace CityServer.DAL.Entity
{
    using System;

    public class crash_works : BaseEntity<long>
    {
        long _id;
        public override long id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }

        /// <summary>
        /// type and obj_id are plain ints that read 0 until set; the class gives no meaning to type
        /// values.
        /// </summary>
        int _type;
        public int type {
            get { return this._type; }
            set { if (this._type != value) { this._type = value; } }
        }
    
        int _obj_id;
        public int obj_id {
            get { return this._obj_id; }
            set { if (this._obj_id != value) { this._obj_id = value; } }
        }
    
        string _address;
        public string address {
            get { return this._address; }
            set { if (this._address != value) { this._address = value; } }
        }
    
        string _house;
        public string house {
            get { return this._house; }
            set { if (this._house != value) { this._house = value; } }
        }
    
        string _note;
        public string note {
            get { return this._note; }
            set { if (this._note != value) { this._note = value; } }
        }
    
        /// <summary>
        /// author_type with author, and close_by_type with close_by, are each an sbyte kind plus an
        /// int id stored separately; nothing checks that the kind and id agree.
        /// </summary>
        sbyte _author_type;
        public sbyte author_type {
            get { return this._author_type; }
            set { if (this._author_type != value) { this._author_type = value; } }
        }
    
        int _author;
        public int author {
            get { return this._author; }
            set { if (this._author != value) { this._author = value; } }
        }
    
        /// <summary>
        /// time and date are stored apart; for example a date at midnight and a time of 08:15 make
        /// 08:15 that day only when added together.
        /// </summary>
        System.TimeSpan _time;
        public System.TimeSpan time {
            get { return this._time; }
            set { if (this._time != value) { this._time = value; } }
        }
    
        System.DateTime _date;
        public System.DateTime date {
            get { return this._date; }
            set { if (this._date != value) { this._date = value; } }
        }
    
        System.DateTime _date_end_plan;
        public System.DateTime date_end_plan {
            get { return this._date_end_plan; }
            set { if (this._date_end_plan != value) { this._date_end_plan = value; } }
        }
    
        System.TimeSpan _time_end_plan;
        public System.TimeSpan time_end_plan {
            get { return this._time_end_plan; }
            set { if (this._time_end_plan != value) { this._time_end_plan = value; } }
        }
    
        /// <summary>
        /// date_end and time_end read default values until set, so a null check cannot tell an open
        /// record from a closed one.
        /// </summary>
        System.DateTime _date_end;
        public System.DateTime date_end {
            get { return this._date_end; }
            set { if (this._date_end != value) { this._date_end = value; } }
        }
    
        System.TimeSpan _time_end;
        public System.TimeSpan time_end {
            get { return this._time_end; }
            set { if (this._time_end != value) { this._time_end = value; } }
        }
    
        /// <summary>
        /// perfomed is a plain int here, unlike the int? perfomed in contact_center, so an unset
        /// value reads 0.
        /// </summary>
        int _perfomed;
        public int perfomed {
            get { return this._perfomed; }
            set { if (this._perfomed != value) { this._perfomed = value; } }
        }
    
        sbyte _close_by_type;
        public sbyte close_by_type {
            get { return this._close_by_type; }
            set { if (this._close_by_type != value) { this._close_by_type = value; } }
        }
    
        int _close_by;
        public int close_by {
            get { return this._close_by; }
            set { if (this._close_by != value) { this._close_by = value; } }
        }
    
        string _note_end;
        public string note_end {
            get { return this._note_end; }
            set { if (this._note_end != value) { this._note_end = value; } }
        }
    
        int _exec;
        public int exec {
            get { return this._exec; }
            set { if (this._exec != value) { this._exec = value; } }
        }
    
        int _problem_id;
        public int problem_id {
            get { return this._problem_id; }
            set { if (this._problem_id != value) { this._problem_id = value; } }
        }
    
        int _cause_id;
        public int cause_id {
            get { return this._cause_id; }
            set { if (this._cause_id != value) { this._cause_id = value; } }
        }
    
        /// <summary>
        /// note, note_end and note_site are three separate strings; none is derived from another.
        /// </summary>
        string _note_site;
        public string note_site {
            get { return this._note_site; }
            set { if (this._note_site != value) { this._note_site = value; } }
        }

        /// <summary>
        /// is_show and is_emergency are non-nullable bools that read false until set.
        /// </summary>
        bool _is_show;
        public bool is_show
        {
            get { return this._is_show; }
            set { if (this._is_show != value) { this._is_show = value; } }
        }

        bool _is_emergency;
        public bool is_emergency
        {
            get { return this._is_emergency; }
            set { if (this._is_emergency != value) { this._is_emergency = value; } }
        }

        /// <summary>
        /// street_id is int? while address and house are strings; setting street_id does not
        /// rewrite address.
        /// </summary>
        int? _street_id;
        public Nullable<int> street_id
        {
            get { return this._street_id; }
            set { if (this._street_id != value) { this._street_id = value; } }
        }
    }
}
