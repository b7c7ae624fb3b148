/*
 * Holds one client record: names, contact numbers and email, an address given both as ids and as
 * strings with optional coordinates, login-related strings, classification ids, and SMS
 * verification fields. Apart from the int key, every property is a string or a nullable type, so
 * null marks an unset value. The one exception is the public field blocked, a plain int that
 * defaults to 0. Properties are independent: setting street_id does not change address, and
 * setting gmlat does not change gmlng.
 */
namespace CityServer.DAL.Entity
{
    using System;

    public class clients : BaseEntity<int>
    {
        /// <summary>
        /// A public field, not a property: writes go straight to memory with no compare step, and
        /// unlike the properties it cannot be null.
        /// </summary>
        public int blocked;

        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        string _surname;
        public string surname {
            get { return this._surname; }
            set { if (this._surname != value) { this._surname = value; } }
        }
    
        string _name;
        public string name {
            get { return this._name; }
            set { if (this._name != value) { this._name = value; } }
        }
    
        string _middle_name;
        public string middle_name {
            get { return this._middle_name; }
            set { if (this._middle_name != value) { this._middle_name = value; } }
        }
    
        /// <summary>
        /// city_id and street_id are int?, the same type as the dir_city and dir_street keys;
        /// nothing here checks that a street belongs to the city.
        /// </summary>
        int? _city_id;
        public Nullable<int> city_id {
            get { return this._city_id; }
            set { if (this._city_id != value) { this._city_id = value; } }
        }
    
        /// <summary>
        /// tel, mobtel and addtel are three separate strings; no format is checked and none is
        /// copied into another.
        /// </summary>
        string _tel;
        public string tel {
            get { return this._tel; }
            set { if (this._tel != value) { this._tel = value; } }
        }
    
        string _email;
        public string email {
            get { return this._email; }
            set { if (this._email != value) { this._email = value; } }
        }
    
        System.DateTime? _datecreate;
        public Nullable<System.DateTime> datecreate {
            get { return this._datecreate; }
            set { if (this._datecreate != value) { this._datecreate = value; } }
        }
    
        /// <summary>
        /// type and type_id are two separate int? values; nothing here keeps them equal.
        /// </summary>
        int? _type;
        public Nullable<int> type {
            get { return this._type; }
            set { if (this._type != value) { this._type = value; } }
        }
    
        /// <summary>
        /// address is a free string kept apart from street_id, house, flat and block; it is not
        /// built from them.
        /// </summary>
        string _address;
        public string address {
            get { return this._address; }
            set { if (this._address != value) { this._address = value; } }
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
    
        /// <summary>
        /// gmlat and gmlng are double?, so a client may have no position at all, or only one
        /// coordinate set.
        /// </summary>
        double? _gmlat;
        public Nullable<double> gmlat {
            get { return this._gmlat; }
            set { if (this._gmlat != value) { this._gmlat = value; } }
        }
    
        double? _gmlng;
        public Nullable<double> gmlng {
            get { return this._gmlng; }
            set { if (this._gmlng != value) { this._gmlng = value; } }
        }
    
        int? _gender;
        public Nullable<int> gender {
            get { return this._gender; }
            set { if (this._gender != value) { this._gender = value; } }
        }
    
        string _mobtel;
        public string mobtel {
            get { return this._mobtel; }
            set { if (this._mobtel != value) { this._mobtel = value; } }
        }
    
        string _social;
        public string social {
            get { return this._social; }
            set { if (this._social != value) { this._social = value; } }
        }
    
        /// <summary>
        /// check_coord is sbyte?, so null, 0 and other values are distinct; setting gmlat or gmlng
        /// does not change it.
        /// </summary>
        sbyte? _check_coord;
        public Nullable<sbyte> check_coord {
            get { return this._check_coord; }
            set { if (this._check_coord != value) { this._check_coord = value; } }
        }
    
        /// <summary>
        /// password is returned exactly as assigned; this class applies no transformation to it.
        /// </summary>
        string _password;
        public string password {
            get { return this._password; }
            set { if (this._password != value) { this._password = value; } }
        }
    
        /// <summary>
        /// social and social_login are separate strings; setting one leaves the other as it was.
        /// </summary>
        string _social_login;
        public string social_login {
            get { return this._social_login; }
            set { if (this._social_login != value) { this._social_login = value; } }
        }
    
        string _sid;
        public string sid {
            get { return this._sid; }
            set { if (this._sid != value) { this._sid = value; } }
        }
    
        string _addtel;
        public string addtel {
            get { return this._addtel; }
            set { if (this._addtel != value) { this._addtel = value; } }
        }
    
        string _avatar;
        public string avatar {
            get { return this._avatar; }
            set { if (this._avatar != value) { this._avatar = value; } }
        }
    
        /// <summary>
        /// birthday is DateTime?, so it can be absent, unlike the non-nullable birthday in
        /// client_details.
        /// </summary>
        System.DateTime? _birthday;
        public Nullable<System.DateTime> birthday {
            get { return this._birthday; }
            set { if (this._birthday != value) { this._birthday = value; } }
        }
    
        string _title;
        public string title {
            get { return this._title; }
            set { if (this._title != value) { this._title = value; } }
        }
    
        int? _type_id;
        public Nullable<int> type_id {
            get { return this._type_id; }
            set { if (this._type_id != value) { this._type_id = value; } }
        }
    
        int? _category_id;
        public Nullable<int> category_id {
            get { return this._category_id; }
            set { if (this._category_id != value) { this._category_id = value; } }
        }
    
        /// <summary>
        /// statuses is one string; any list inside it is kept as given, with no parsing here.
        /// </summary>
        string _statuses;
        public string statuses {
            get { return this._statuses; }
            set { if (this._statuses != value) { this._statuses = value; } }
        }
    
        string _door_code;
        public string door_code {
            get { return this._door_code; }
            set { if (this._door_code != value) { this._door_code = value; } }
        }
    
        /// <summary>
        /// entrance is int? while door_code and block are strings, so a code with leading zeros
        /// keeps them.
        /// </summary>
        int? _entrance;
        public Nullable<int> entrance {
            get { return this._entrance; }
            set { if (this._entrance != value) { this._entrance = value; } }
        }
    
        string _block;
        public string block {
            get { return this._block; }
            set { if (this._block != value) { this._block = value; } }
        }
    
        int? _accept_rules;
        public Nullable<int> accept_rules {
            get { return this._accept_rules; }
            set { if (this._accept_rules != value) { this._accept_rules = value; } }
        }
    
        /// <summary>
        /// messengers_flags is a single int?; nothing here splits it into parts.
        /// </summary>
        int? _messengers_flags;
        public Nullable<int> messengers_flags {
            get { return this._messengers_flags; }
            set { if (this._messengers_flags != value) { this._messengers_flags = value; } }
        }

        /// <summary>
        /// sms_verification_code, from_sms and is_sms_verified are three independent values;
        /// setting the code does not change is_sms_verified.
        /// </summary>
        string _sms_verification_code;
        public string sms_verification_code {
            get { return this._sms_verification_code; }
            set { if (this._sms_verification_code != value) { this._sms_verification_code = value; } }
        }

        sbyte? _from_sms;
        public Nullable<sbyte> from_sms {
            get { return this._from_sms; }
            set { if (this._from_sms != value) { this._from_sms = value; } }
        }

        sbyte? _is_sms_verified;
        public Nullable<sbyte> is_sms_verified
        {
            get { return this._is_sms_verified; }
            set { if (this._is_sms_verified != value) { this._is_sms_verified = value; } }
        }
    }
}
