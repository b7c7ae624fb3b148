/*
 * Holds a kp row: a name with its _ukr twin, optional type, ceo, manager, send_email, deleted,
 * kp_group, city_id and use_rating values, email, phone and problems strings, and a required int
 * priority.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_kp : BaseEntity<int>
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
    
        string _name_ukr;
        public string name_ukr {
            get { return this._name_ukr; }
            set { if (this._name_ukr != value) { this._name_ukr = value; } }
        }
    
        int? _type;
        public Nullable<int> type {
            get { return this._type; }
            set { if (this._type != value) { this._type = value; } }
        }
    
        /// <summary>
        /// ceo and manager are separate int? values; nothing here checks that they differ or exist.
        /// </summary>
        int? _ceo;
        public Nullable<int> ceo {
            get { return this._ceo; }
            set { if (this._ceo != value) { this._ceo = value; } }
        }
    
        int? _manager;
        public Nullable<int> manager {
            get { return this._manager; }
            set { if (this._manager != value) { this._manager = value; } }
        }
    
        string _email;
        public string email {
            get { return this._email; }
            set { if (this._email != value) { this._email = value; } }
        }
    
        /// <summary>
        /// send_email is int? while email is a string; setting one never changes the other.
        /// </summary>
        int? _send_email;
        public Nullable<int> send_email {
            get { return this._send_email; }
            set { if (this._send_email != value) { this._send_email = value; } }
        }
    
        sbyte? _deleted;
        public Nullable<sbyte> deleted {
            get { return this._deleted; }
            set { if (this._deleted != value) { this._deleted = value; } }
        }
    
        /// <summary>
        /// kp_group is int?, the same type as the dir_kp_group key; null leaves the row without a
        /// group.
        /// </summary>
        int? _kp_group;
        public Nullable<int> kp_group {
            get { return this._kp_group; }
            set { if (this._kp_group != value) { this._kp_group = value; } }
        }
    
        string _phone;
        public string phone {
            get { return this._phone; }
            set { if (this._phone != value) { this._phone = value; } }
        }

        int? _city_id;
        public Nullable<int> city_id {
            get { return this._city_id; }
            set { if (this._city_id != value) { this._city_id = value; } }
        }

        /// <summary>
        /// problems is a single string; any list inside it is kept as given, with no parsing here.
        /// </summary>
        string _problems;
        public string problems {
            get { return this._problems; }
            set { if (this._problems != value) { this._problems = value; } }
        }
    
        /// <summary>
        /// priority is the only required number besides id, so an unset row reads 0.
        /// </summary>
        int _priority;
        public int priority {
            get { return this._priority; }
            set { if (this._priority != value) { this._priority = value; } }
        }
    
        /// <summary>
        /// use_rating is sbyte?, so null, 0 and other values are three distinct states.
        /// </summary>
        sbyte? _use_rating;
        public Nullable<sbyte> use_rating {
            get { return this._use_rating; }
            set { if (this._use_rating != value) { this._use_rating = value; } }
        }
    }
}
