/*
 * Holds one request record through its whole life: several timestamps, client and classification
 * ids, an address given both as ids and as strings with coordinates, execution and closing fields,
 * dopcontrol fields, offer and block markers, planning values, performer details and feedback
 * fields. Apart from the long key, every property is nullable or a string, so null marks a value
 * not yet set. No property derives or changes another: closing fields, read markers and dopcontrol
 * fields are each written on their own, and any rule linking them is kept by the code that sets
 * them.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    /// <summary>
    /// The long key has the same type as the cc_id fields in cc_comment, cc_files, cc_history,
    /// cc_photo and cc_position.
    /// </summary>
    public class contact_center : BaseEntity<long>
    {
        long _id;
        public override long id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        /// <summary>
        /// recive_date, create_date, begin_date, perform_date, target_date and date are six
        /// separate DateTime? values; nothing orders them, so target_date may hold a moment earlier
        /// than create_date.
        /// </summary>
        System.DateTime? _recive_date;
        public Nullable<System.DateTime> recive_date {
            get { return this._recive_date; }
            set { if (this._recive_date != value) { this._recive_date = value; } }
        }
    
        System.DateTime? _create_date;
        public Nullable<System.DateTime> create_date {
            get { return this._create_date; }
            set { if (this._create_date != value) { this._create_date = value; } }
        }
    
        System.DateTime? _begin_date;
        public Nullable<System.DateTime> begin_date {
            get { return this._begin_date; }
            set { if (this._begin_date != value) { this._begin_date = value; } }
        }
    
        System.DateTime? _perform_date;
        public Nullable<System.DateTime> perform_date {
            get { return this._perform_date; }
            set { if (this._perform_date != value) { this._perform_date = value; } }
        }
    
        System.DateTime? _target_date;
        public Nullable<System.DateTime> target_date {
            get { return this._target_date; }
            set { if (this._target_date != value) { this._target_date = value; } }
        }
    
        /// <summary>
        /// date and time are kept apart as a DateTime? and a TimeSpan?, and nothing combines them;
        /// adding them gives one moment, for example a date at midnight plus a time of 14:30 gives
        /// 14:30 that day.
        /// </summary>
        System.DateTime? _date;
        public Nullable<System.DateTime> date {
            get { return this._date; }
            set { if (this._date != value) { this._date = value; } }
        }
    
        System.TimeSpan? _time;
        public Nullable<System.TimeSpan> time {
            get { return this._time; }
            set { if (this._time != value) { this._time = value; } }
        }
    
        /// <summary>
        /// client_id is int?, matching the int key of clients; null leaves the record without a
        /// client.
        /// </summary>
        int? _client_id;
        public Nullable<int> client_id {
            get { return this._client_id; }
            set { if (this._client_id != value) { this._client_id = value; } }
        }
    
        /// <summary>
        /// problem_id and cause_id are int?, the same type as the int keys of dir_cc_problem and
        /// dir_cc_cause; nothing here checks that the cause belongs to the problem.
        /// </summary>
        int? _problem_id;
        public Nullable<int> problem_id {
            get { return this._problem_id; }
            set { if (this._problem_id != value) { this._problem_id = value; } }
        }
    
        int? _cause_id;
        public Nullable<int> cause_id {
            get { return this._cause_id; }
            set { if (this._cause_id != value) { this._cause_id = value; } }
        }
    
        /// <summary>
        /// city_id, street_id, house, flat, lat, lng and address are set independently: address is
        /// not built from the parts, and lat may be set while lng is null.
        /// </summary>
        int? _city_id;
        public Nullable<int> city_id {
            get { return this._city_id; }
            set { if (this._city_id != value) { this._city_id = value; } }
        }
    
        int? _street_id;
        public Nullable<int> street_id {
            get { return this._street_id; }
            set { if (this._street_id != value) { this._street_id = value; } }
        }
    
        string _house;
        public string house {
            get { return this._house; }
            set { if (this._house != value) { this._house = value; } }
        }
    
        string _flat;
        public string flat {
            get { return this._flat; }
            set { if (this._flat != value) { this._flat = value; } }
        }
    
        double? _lat;
        public Nullable<double> lat {
            get { return this._lat; }
            set { if (this._lat != value) { this._lat = value; } }
        }
    
        double? _lng;
        public Nullable<double> lng {
            get { return this._lng; }
            set { if (this._lng != value) { this._lng = value; } }
        }
    
        string _address;
        public string address {
            get { return this._address; }
            set { if (this._address != value) { this._address = value; } }
        }
    
        /// <summary>
        /// exec_id holds one int?, while execs further down is a free string; the class keeps no
        /// link between them.
        /// </summary>
        int? _exec_id;
        public Nullable<int> exec_id {
            get { return this._exec_id; }
            set { if (this._exec_id != value) { this._exec_id = value; } }
        }
    
        string _note;
        public string note {
            get { return this._note; }
            set { if (this._note != value) { this._note = value; } }
        }
    
        /// <summary>
        /// date_close, perfomed, note_close and close_by are written independently; setting
        /// date_close leaves perfomed and close_by unchanged.
        /// </summary>
        System.DateTime? _date_close;
        public Nullable<System.DateTime> date_close {
            get { return this._date_close; }
            set { if (this._date_close != value) { this._date_close = value; } }
        }
    
        int? _perfomed;
        public Nullable<int> perfomed {
            get { return this._perfomed; }
            set { if (this._perfomed != value) { this._perfomed = value; } }
        }
    
        string _note_close;
        public string note_close {
            get { return this._note_close; }
            set { if (this._note_close != value) { this._note_close = value; } }
        }
    
        int? _close_by;
        public Nullable<int> close_by {
            get { return this._close_by; }
            set { if (this._close_by != value) { this._close_by = value; } }
        }
    
        /// <summary>
        /// reglament is int? and is_critical is sbyte?; neither is read from dir_reglament or
        /// dir_cc_problem by this class.
        /// </summary>
        int? _reglament;
        public Nullable<int> reglament {
            get { return this._reglament; }
            set { if (this._reglament != value) { this._reglament = value; } }
        }
    
        sbyte? _is_critical;
        public Nullable<sbyte> is_critical {
            get { return this._is_critical; }
            set { if (this._is_critical != value) { this._is_critical = value; } }
        }
    
        /// <summary>
        /// dopcontrol_date, dopcontrol, dopcontrol_approve, dopcontrol_kp_exec,
        /// dopcontrol_approved_by and dopcontrol_offer are six separate nullable values; no setter
        /// moves one when another changes.
        /// </summary>
        System.DateTime? _dopcontrol_date;
        public Nullable<System.DateTime> dopcontrol_date {
            get { return this._dopcontrol_date; }
            set { if (this._dopcontrol_date != value) { this._dopcontrol_date = value; } }
        }
    
        int? _dopcontrol;
        public Nullable<int> dopcontrol {
            get { return this._dopcontrol; }
            set { if (this._dopcontrol != value) { this._dopcontrol = value; } }
        }
    
        int? _dopcontrol_approve;
        public Nullable<int> dopcontrol_approve {
            get { return this._dopcontrol_approve; }
            set { if (this._dopcontrol_approve != value) { this._dopcontrol_approve = value; } }
        }
    
        int? _dopcontrol_kp_exec;
        public Nullable<int> dopcontrol_kp_exec {
            get { return this._dopcontrol_kp_exec; }
            set { if (this._dopcontrol_kp_exec != value) { this._dopcontrol_kp_exec = value; } }
        }
    
        int? _dopcontrol_approved_by;
        public Nullable<int> dopcontrol_approved_by {
            get { return this._dopcontrol_approved_by; }
            set { if (this._dopcontrol_approved_by != value) { this._dopcontrol_approved_by = value; } }
        }
    
        /// <summary>
        /// elapsed_time is stored as given; nothing here computes it from begin_date, perform_date
        /// or any other date.
        /// </summary>
        int? _elapsed_time;
        public Nullable<int> elapsed_time {
            get { return this._elapsed_time; }
            set { if (this._elapsed_time != value) { this._elapsed_time = value; } }
        }
    
        /// <summary>
        /// read and read_date are separate, so a read marker can be set while read_date stays null.
        /// </summary>
        sbyte? _read;
        public Nullable<sbyte> read {
            get { return this._read; }
            set { if (this._read != value) { this._read = value; } }
        }
    
        System.DateTime? _read_date;
        public Nullable<System.DateTime> read_date {
            get { return this._read_date; }
            set { if (this._read_date != value) { this._read_date = value; } }
        }
    
        /// <summary>
        /// Each offer marker has its own date, close_offer with date_close_offer and change_offer
        /// with date_change_offer; the pairs are independent, so a marker can be set while its date
        /// stays null.
        /// </summary>
        sbyte? _close_offer;
        public Nullable<sbyte> close_offer {
            get { return this._close_offer; }
            set { if (this._close_offer != value) { this._close_offer = value; } }
        }
    
        System.DateTime? _date_close_offer;
        public Nullable<System.DateTime> date_close_offer {
            get { return this._date_close_offer; }
            set { if (this._date_close_offer != value) { this._date_close_offer = value; } }
        }
    
        sbyte? _change_offer;
        public Nullable<sbyte> change_offer {
            get { return this._change_offer; }
            set { if (this._change_offer != value) { this._change_offer = value; } }
        }
    
        System.DateTime? _date_change_offer;
        public Nullable<System.DateTime> date_change_offer {
            get { return this._date_change_offer; }
            set { if (this._date_change_offer != value) { this._date_change_offer = value; } }
        }
    
        sbyte? _strategic;
        public Nullable<sbyte> strategic {
            get { return this._strategic; }
            set { if (this._strategic != value) { this._strategic = value; } }
        }
    
        /// <summary>
        /// user is a string, unlike the int? creator_user_id and close_by, so it can hold any text.
        /// </summary>
        string _user;
        public string user {
            get { return this._user; }
            set { if (this._user != value) { this._user = value; } }
        }
    
        sbyte? _is_public;
        public Nullable<sbyte> is_public {
            get { return this._is_public; }
            set { if (this._is_public != value) { this._is_public = value; } }
        }
    
        /// <summary>
        /// approved and is_public are sbyte?, so null, 0 and other values are three distinct
        /// states.
        /// </summary>
        sbyte? _approved;
        public Nullable<sbyte> approved {
            get { return this._approved; }
            set { if (this._approved != value) { this._approved = value; } }
        }
    
        /// <summary>
        /// temp_folder is a plain string; nothing here checks that the folder exists.
        /// </summary>
        string _temp_folder;
        public string temp_folder {
            get { return this._temp_folder; }
            set { if (this._temp_folder != value) { this._temp_folder = value; } }
        }
    
        /// <summary>
        /// blocked is sbyte? here, while clients.blocked is a plain int field; blocked_by is a
        /// string, not an id, and blocked_date is set on its own.
        /// </summary>
        sbyte? _blocked;
        public Nullable<sbyte> blocked {
            get { return this._blocked; }
            set { if (this._blocked != value) { this._blocked = value; } }
        }
    
        string _blocked_by;
        public string blocked_by {
            get { return this._blocked_by; }
            set { if (this._blocked_by != value) { this._blocked_by = value; } }
        }
    
        System.DateTime? _blocked_date;
        public Nullable<System.DateTime> blocked_date {
            get { return this._blocked_date; }
            set { if (this._blocked_date != value) { this._blocked_date = value; } }
        }
    
        /// <summary>
        /// plan_date and plan_time are kept apart like date and time; adding them gives one planned
        /// moment.
        /// </summary>
        System.DateTime? _plan_date;
        public Nullable<System.DateTime> plan_date {
            get { return this._plan_date; }
            set { if (this._plan_date != value) { this._plan_date = value; } }
        }
    
        System.TimeSpan? _plan_time;
        public Nullable<System.TimeSpan> plan_time {
            get { return this._plan_time; }
            set { if (this._plan_time != value) { this._plan_time = value; } }
        }
    
        /// <summary>
        /// source_id, subject_id, type_id and token_id are independent int? values with no lookup
        /// in this class.
        /// </summary>
        int? _source_id;
        public Nullable<int> source_id {
            get { return this._source_id; }
            set { if (this._source_id != value) { this._source_id = value; } }
        }
    
        int? _subject_id;
        public Nullable<int> subject_id {
            get { return this._subject_id; }
            set { if (this._subject_id != value) { this._subject_id = value; } }
        }
    
        int? _type_id;
        public Nullable<int> type_id {
            get { return this._type_id; }
            set { if (this._type_id != value) { this._type_id = value; } }
        }
    
        int? _token_id;
        public Nullable<int> token_id {
            get { return this._token_id; }
            set { if (this._token_id != value) { this._token_id = value; } }
        }
    
        /// <summary>
        /// number is a string, so any text and leading zeros are kept; it is unrelated to id in
        /// this class.
        /// </summary>
        string _number;
        public string number {
            get { return this._number; }
            set { if (this._number != value) { this._number = value; } }
        }
    
        /// <summary>
        /// performer_waiting, performer_name and performer_email are set independently;
        /// performer_email is not checked as an address.
        /// </summary>
        sbyte? _performer_waiting;
        public Nullable<sbyte> performer_waiting {
            get { return this._performer_waiting; }
            set { if (this._performer_waiting != value) { this._performer_waiting = value; } }
        }
    
        string _performer_name;
        public string performer_name {
            get { return this._performer_name; }
            set { if (this._performer_name != value) { this._performer_name = value; } }
        }
    
        string _performer_email;
        public string performer_email {
            get { return this._performer_email; }
            set { if (this._performer_email != value) { this._performer_email = value; } }
        }
    
        sbyte? _dopcontrol_offer;
        public Nullable<sbyte> dopcontrol_offer {
            get { return this._dopcontrol_offer; }
            set { if (this._dopcontrol_offer != value) { this._dopcontrol_offer = value; } }
        }
    
        int? _creator_user_id;
        public Nullable<int> creator_user_id {
            get { return this._creator_user_id; }
            set { if (this._creator_user_id != value) { this._creator_user_id = value; } }
        }
    
        int? _entrance;
        public Nullable<int> entrance {
            get { return this._entrance; }
            set { if (this._entrance != value) { this._entrance = value; } }
        }
    
        /// <summary>
        /// cleint_result, resolution, result, client_review and feedbackComment are five separate
        /// free-text fields; none is copied into another.
        /// </summary>
        string _cleint_result;
        public string cleint_result {
            get { return this._cleint_result; }
            set { if (this._cleint_result != value) { this._cleint_result = value; } }
        }
    
        string _resolution;
        public string resolution {
            get { return this._resolution; }
            set { if (this._resolution != value) { this._resolution = value; } }
        }
    
        string _door_code;
        public string door_code {
            get { return this._door_code; }
            set { if (this._door_code != value) { this._door_code = value; } }
        }
    
        string _block;
        public string block {
            get { return this._block; }
            set { if (this._block != value) { this._block = value; } }
        }
    
        /// <summary>
        /// outer_id and acbboId are int? values with no lookup here; null stays distinct from 0.
        /// </summary>
        int? _outer_id;
        public Nullable<int> outer_id {
            get { return this._outer_id; }
            set { if (this._outer_id != value) { this._outer_id = value; } }
        }
    
        string _execs;
        public string execs {
            get { return this._execs; }
            set { if (this._execs != value) { this._execs = value; } }
        }
    
        string _result;
        public string result {
            get { return this._result; }
            set { if (this._result != value) { this._result = value; } }
        }
    
        string _client_review;
        public string client_review {
            get { return this._client_review; }
            set { if (this._client_review != value) { this._client_review = value; } }
        }
    
        /// <summary>
        /// is_mobileapp and is_chatbot are int? rather than sbyte? like the other markers, so they
        /// accept the full int range plus null.
        /// </summary>
        int? _is_mobileapp;
        public Nullable<int> is_mobileapp {
            get { return this._is_mobileapp; }
            set { if (this._is_mobileapp != value) { this._is_mobileapp = value; } }
        }
    
        int? _is_chatbot;
        public Nullable<int> is_chatbot {
            get { return this._is_chatbot; }
            set { if (this._is_chatbot != value) { this._is_chatbot = value; } }
        }
    
        /// <summary>
        /// applicant_score is int? with no range applied; it is separate from the score values in
        /// cc_score_comment.
        /// </summary>
        int? _applicant_score;
        public Nullable<int> applicant_score {
            get { return this._applicant_score; }
            set { if (this._applicant_score != value) { this._applicant_score = value; } }
        }
    
        string _feedbackComment;
        public string feedbackComment {
            get { return this._feedbackComment; }
            set { if (this._feedbackComment != value) { this._feedbackComment = value; } }
        }
    
        /// <summary>
        /// not_performed is a separate int? beside perfomed; setting one leaves the other
        /// unchanged.
        /// </summary>
        int? _not_performed;
        public Nullable<int> not_performed {
            get { return this._not_performed; }
            set { if (this._not_performed != value) { this._not_performed = value; } }
        }
    
        int? _acbboId;
        public Nullable<int> acbboId {
            get { return this._acbboId; }
            set { if (this._acbboId != value) { this._acbboId = value; } }
        }
    }
}
