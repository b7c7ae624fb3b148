/*
 * Holds a problem row: a name with its _ukr twin, optional reglament, recount and approver ints,
 * an image, deleted, is_public, priority and outerproblem markers, exec, code, message and about
 * texts, and a position. Only id is non-nullable among the value types.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_cc_problem : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }

        string _name;
        public string name {
            get { return this._name; }
            set { if (this._name != value) { this._name = value; } }
        }

        /// <summary>
        /// reglament here and reglament_id in dir_cc_cause are both int?; nothing in this class
        /// looks either one up.
        /// </summary>
        int? _reglament;
        public Nullable<int> reglament
        {
            get { return this._reglament; }
            set { if (this._reglament != value) { this._reglament = value; } }
        }

        /// <summary>
        /// recount and approver are separate int? values; null stays distinct from 0 for each.
        /// </summary>
        int? _recount;
        public Nullable<int> recount
        {
            get { return this._recount; }
            set { if (this._recount != value) { this._recount = value; } }
        }
    
        int? _approver;
        public Nullable<int> approver {
            get { return this._approver; }
            set { if (this._approver != value) { this._approver = value; } }
        }
    
        string _image;
        public string image                                             
        {
            get { return this._image; }
            set { if (this._image != value) { this._image = value; } }
        }
    
        sbyte? _deleted;
        public Nullable<sbyte> deleted {
            get { return this._deleted; }
            set { if (this._deleted != value) { this._deleted = value; } }
        }
    
        int? _exec;
        public Nullable<int> exec {
            get { return this._exec; }
            set { if (this._exec != value) { this._exec = value; } }
        }
    
        string _name_ukr;
        public string name_ukr {
            get { return this._name_ukr; }
            set { if (this._name_ukr != value) { this._name_ukr = value; } }
        }
    
        sbyte? _is_public;
        public Nullable<sbyte> is_public {
            get { return this._is_public; }
            set { if (this._is_public != value) { this._is_public = value; } }
        }
    
        /// <summary>
        /// priority is sbyte? while position is int?; both are stored as given, and nothing here
        /// sorts rows by either.
        /// </summary>
        sbyte? _priority;
        public Nullable<sbyte> priority {
            get { return this._priority; }
            set { if (this._priority != value) { this._priority = value; } }
        }
    
        string _code;
        public string code {
            get { return this._code; }
            set { if (this._code != value) { this._code = value; } }
        }
    
        /// <summary>
        /// outerproblem is sbyte?, so null, 0 and other values are three distinct states.
        /// </summary>
        sbyte? _outerproblem;
        public Nullable<sbyte> outerproblem {
            get { return this._outerproblem; }
            set { if (this._outerproblem != value) { this._outerproblem = value; } }
        }
    
        /// <summary>
        /// msg with msg_ukr, and about with about_ukr, are independent pairs; setting one member
        /// leaves its twin unchanged.
        /// </summary>
        string _msg;
        public string msg {
            get { return this._msg; }
            set { if (this._msg != value) { this._msg = value; } }
        }
    
        string _msg_ukr;
        public string msg_ukr {
            get { return this._msg_ukr; }
            set { if (this._msg_ukr != value) { this._msg_ukr = value; } }
        }
    
        string _about;
        public string about {
            get { return this._about; }
            set { if (this._about != value) { this._about = value; } }
        }
    
        string _about_ukr;
        public string about_ukr {
            get { return this._about_ukr; }
            set { if (this._about_ukr != value) { this._about_ukr = value; } }
        }
    
        int? _position;
        public Nullable<int> position {
            get { return this._position; }
            set { if (this._position != value) { this._position = value; } }
        }
    }
}
