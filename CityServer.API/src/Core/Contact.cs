/*
 * Holds one appeal for the API's clients. Each column of contact_center appears as a property of
 * the same name, while ccNumber, elapsedtime and the form-only fields at the end travel with it
 * without being stored. Every value-type property except id is nullable, so a client may leave any
 * of them out and the mapping sees null rather than a default. A property whose name, spelling
 * included, drifts from its column's would no longer be matched.
 */
using System;

namespace CityServer.API.Core
{
    /// <summary>
    /// An appeal as clients send and receive it: the columns of contact_center (ContactProfile maps
    /// between the two by name), its display number and the time the answer took.
    /// </summary>
    public class Contact
    {
        /// <summary>
        /// Not nullable: an appeal sent without an id carries 0.
        /// </summary>
        public long id { get; set; }
        public Nullable<DateTime> recive_date { get; set; }
        public Nullable<DateTime> create_date { get; set; }
        public Nullable<DateTime> begin_date { get; set; }
        public Nullable<DateTime> perform_date { get; set; }
        public Nullable<DateTime> target_date { get; set; }
        public Nullable<DateTime> date { get; set; }
        public Nullable<TimeSpan> time { get; set; }
        public Nullable<int> client_id { get; set; }
        public Nullable<int> problem_id { get; set; }
        public Nullable<int> cause_id { get; set; }
        public Nullable<int> city_id { get; set; }
        public Nullable<int> street_id { get; set; }
        /// <summary>
        /// house, flat and the other string members stay null, not empty, when a client omits them.
        /// </summary>
        public string house { get; set; }
        public string flat { get; set; }
        public Nullable<double> lat { get; set; }
        public Nullable<double> lng { get; set; }
        public string address { get; set; }
        public Nullable<int> exec_id { get; set; }
        public string note { get; set; }
        public Nullable<DateTime> date_close { get; set; }
        public Nullable<int> perfomed { get; set; }
        public string note_close { get; set; }
        public Nullable<int> close_by { get; set; }
        public Nullable<int> reglament { get; set; }
        /// <summary>
        /// The sbyte members hold numbers from -128 to 127 only; a JSON value outside that range
        /// fails to deserialize.
        /// </summary>
        public Nullable<sbyte> is_critical { get; set; }
        public Nullable<DateTime> dopcontrol_date { get; set; }
        public Nullable<int> dopcontrol { get; set; }
        public Nullable<int> dopcontrol_approve { get; set; }
        public Nullable<int> dopcontrol_kp_exec { get; set; }
        public Nullable<int> dopcontrol_approved_by { get; set; }
        /// <summary>
        /// elapsed_time is the stored number. elapsedtime below differs only by the underscore, so
        /// name matching keeps the two apart.
        /// </summary>
        public Nullable<int> elapsed_time { get; set; }
        public Nullable<sbyte> read { get; set; }
        public Nullable<DateTime> read_date { get; set; }
        public Nullable<sbyte> close_offer { get; set; }
        public Nullable<DateTime> date_close_offer { get; set; }
        public Nullable<sbyte> change_offer { get; set; }
        public Nullable<DateTime> date_change_offer { get; set; }
        public Nullable<sbyte> strategic { get; set; }
        public string user { get; set; }
        public Nullable<sbyte> is_public { get; set; }
        public Nullable<sbyte> approved { get; set; }
        public string temp_folder { get; set; }
        public Nullable<sbyte> blocked { get; set; }
        public string blocked_by { get; set; }
        public Nullable<DateTime> blocked_date { get; set; }
        public Nullable<DateTime> plan_date { get; set; }
        public Nullable<TimeSpan> plan_time { get; set; }
        public Nullable<int> source_id { get; set; }
        public Nullable<int> subject_id { get; set; }
        public Nullable<int> type_id { get; set; }
        public Nullable<int> token_id { get; set; }
        /// <summary>
        /// number is the stored column; ccNumber below is a separate member that no column fills by
        /// name.
        /// </summary>
        public string number { get; set; }
        public Nullable<sbyte> performer_waiting { get; set; }
        public string performer_name { get; set; }
        public string performer_email { get; set; }
        public Nullable<sbyte> dopcontrol_offer { get; set; }
        public Nullable<int> creator_user_id { get; set; }
        public Nullable<int> entrance { get; set; }
        public string cleint_result { get; set; }
        public string resolution { get; set; }
        public string door_code { get; set; }
        public string block { get; set; }
        public Nullable<int> outer_id { get; set; }
        public string execs { get; set; }
        public string result { get; set; }
        public string client_review { get; set; }
        public Nullable<int> is_mobileapp { get; set; }
        public Nullable<int> is_chatbot { get; set; }
        public Nullable<int> applicant_score { get; set; }
        public string feedbackComment { get; set; }
        public Nullable<int> not_performed { get; set; }
        public Nullable<int> acbboId { get; set; }

        /// <summary>
        /// Has no column of the same name, so name matching leaves it unset unless it is filled in
        /// separately.
        /// </summary>
        public string ccNumber { get; set; }
        public string elapsedtime { get; set; }

        /// <summary>
        /// Fields of the appeal form that contact_center doesn't store.
        /// </summary>
        public Nullable<int> position { get; set; }
        /// <summary>
        /// from_id through source_user belong to the same group: no column of contact_center
        /// matches them, so a mapped entity neither fills nor receives them.
        /// </summary>
        public Nullable<int> from_id { get; set; }
        public Nullable<int> exec_type { get; set; }
        public Nullable<int> joined_work { get; set; }
        public Nullable<int> dopcontrol_exec { get; set; }
        public Nullable<int> repeat_id { get; set; }
        public Nullable<int> source_kp { get; set; }
        public Nullable<int> source_user { get; set; }
    }
}
