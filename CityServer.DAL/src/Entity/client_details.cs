/*
 * Holds one detail record for a client_id, grouped by name prefix: pasport fields, birthday and
 * inn, house measures and sbyte markers, summary fields, dead fields, work_company, land amounts,
 * update_date and family_count. Every value type here is non-nullable, so each unset number reads
 * 0 and each unset date reads default(DateTime); a stored 0 cannot be told apart from a missing
 * value. The id override sits at the end of the class but works like the others, backed by its own
 * long field.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    /// <summary>
    /// Closes BaseEntity&lt;long&gt;; client_id is also a long here, while clients uses an int key.
    /// </summary>
    public class client_details : BaseEntity<long>
    {
        long _client_id;
        public long client_id {
            get { return this._client_id; }
            set { if (this._client_id != value) { this._client_id = value; } }
        }
    
        string _pasport_serie;
        public string pasport_serie {
            get { return this._pasport_serie; }
            set { if (this._pasport_serie != value) { this._pasport_serie = value; } }
        }
    
        string _pasport_number;
        public string pasport_number {
            get { return this._pasport_number; }
            set { if (this._pasport_number != value) { this._pasport_number = value; } }
        }
    
        /// <summary>
        /// pasport_date, birthday, summary_dateto, dead_date and update_date are all non-nullable
        /// DateTime values; nothing here orders them or checks one against another.
        /// </summary>
        System.DateTime _pasport_date;
        public System.DateTime pasport_date {
            get { return this._pasport_date; }
            set { if (this._pasport_date != value) { this._pasport_date = value; } }
        }
    
        string _pasport_where;
        public string pasport_where {
            get { return this._pasport_where; }
            set { if (this._pasport_where != value) { this._pasport_where = value; } }
        }
    
        System.DateTime _birthday;
        public System.DateTime birthday {
            get { return this._birthday; }
            set { if (this._birthday != value) { this._birthday = value; } }
        }
    
        /// <summary>
        /// inn is a string, so leading zeros and any length are kept as given.
        /// </summary>
        string _inn;
        public string inn {
            get { return this._inn; }
            set { if (this._inn != value) { this._inn = value; } }
        }
    
        /// <summary>
        /// house_permanent through house_registered are sbytes: each holds -128 to 127 and reads 0
        /// until set, and the class gives none of the values a meaning.
        /// </summary>
        sbyte _house_permanent;
        public sbyte house_permanent {
            get { return this._house_permanent; }
            set { if (this._house_permanent != value) { this._house_permanent = value; } }
        }
    
        /// <summary>
        /// house_square is a float, which keeps about seven significant digits; for example
        /// 1234567.89 comes back as 1234567.875.
        /// </summary>
        float _house_square;
        public float house_square {
            get { return this._house_square; }
            set { if (this._house_square != value) { this._house_square = value; } }
        }
    
        sbyte _house_rooms;
        public sbyte house_rooms {
            get { return this._house_rooms; }
            set { if (this._house_rooms != value) { this._house_rooms = value; } }
        }
    
        /// <summary>
        /// house_floor_nums and house_floor are independent sbytes; neither limits the other.
        /// </summary>
        sbyte _house_floor_nums;
        public sbyte house_floor_nums {
            get { return this._house_floor_nums; }
            set { if (this._house_floor_nums != value) { this._house_floor_nums = value; } }
        }
    
        sbyte _house_floor;
        public sbyte house_floor {
            get { return this._house_floor; }
            set { if (this._house_floor != value) { this._house_floor = value; } }
        }
    
        sbyte _house_gas;
        public sbyte house_gas {
            get { return this._house_gas; }
            set { if (this._house_gas != value) { this._house_gas = value; } }
        }
    
        sbyte _house_water;
        public sbyte house_water {
            get { return this._house_water; }
            set { if (this._house_water != value) { this._house_water = value; } }
        }
    
        sbyte _house_sewerage;
        public sbyte house_sewerage {
            get { return this._house_sewerage; }
            set { if (this._house_sewerage != value) { this._house_sewerage = value; } }
        }
    
        sbyte _house_heat;
        public sbyte house_heat {
            get { return this._house_heat; }
            set { if (this._house_heat != value) { this._house_heat = value; } }
        }
    
        sbyte _house_cond;
        public sbyte house_cond {
            get { return this._house_cond; }
            set { if (this._house_cond != value) { this._house_cond = value; } }
        }
    
        sbyte _house_registered;
        public sbyte house_registered {
            get { return this._house_registered; }
            set { if (this._house_registered != value) { this._house_registered = value; } }
        }
    
        /// <summary>
        /// house_account_owner is free text; it is not linked to any id in this class.
        /// </summary>
        string _house_account_owner;
        public string house_account_owner {
            get { return this._house_account_owner; }
            set { if (this._house_account_owner != value) { this._house_account_owner = value; } }
        }
    
        /// <summary>
        /// summary_dateto, summary_to and summary_cause form one group by prefix; each is set on
        /// its own and none is derived from another.
        /// </summary>
        System.DateTime _summary_dateto;
        public System.DateTime summary_dateto {
            get { return this._summary_dateto; }
            set { if (this._summary_dateto != value) { this._summary_dateto = value; } }
        }
    
        string _summary_to;
        public string summary_to {
            get { return this._summary_to; }
            set { if (this._summary_to != value) { this._summary_to = value; } }
        }
    
        string _summary_cause;
        public string summary_cause {
            get { return this._summary_cause; }
            set { if (this._summary_cause != value) { this._summary_cause = value; } }
        }
    
        /// <summary>
        /// dead_fio, dead_address, dead_kinship and dead_date form one group by prefix;
        /// dead_kinship is an sbyte, the same type as the key of dir_kinship, but nothing here
        /// checks that the value exists there.
        /// </summary>
        string _dead_fio;
        public string dead_fio {
            get { return this._dead_fio; }
            set { if (this._dead_fio != value) { this._dead_fio = value; } }
        }
    
        string _dead_address;
        public string dead_address {
            get { return this._dead_address; }
            set { if (this._dead_address != value) { this._dead_address = value; } }
        }
    
        sbyte _dead_kinship;
        public sbyte dead_kinship {
            get { return this._dead_kinship; }
            set { if (this._dead_kinship != value) { this._dead_kinship = value; } }
        }
    
        System.DateTime _dead_date;
        public System.DateTime dead_date {
            get { return this._dead_date; }
            set { if (this._dead_date != value) { this._dead_date = value; } }
        }
    
        string _work_company;
        public string work_company {
            get { return this._work_company; }
            set { if (this._work_company != value) { this._work_company = value; } }
        }
    
        /// <summary>
        /// land_private, land_building, land_garden and land_fasenda are plain ints; there is no
        /// total field, and nothing here sums them.
        /// </summary>
        int _land_private;
        public int land_private {
            get { return this._land_private; }
            set { if (this._land_private != value) { this._land_private = value; } }
        }
    
        int _land_building;
        public int land_building {
            get { return this._land_building; }
            set { if (this._land_building != value) { this._land_building = value; } }
        }
    
        int _land_garden;
        public int land_garden {
            get { return this._land_garden; }
            set { if (this._land_garden != value) { this._land_garden = value; } }
        }
    
        int _land_fasenda;
        public int land_fasenda {
            get { return this._land_fasenda; }
            set { if (this._land_fasenda != value) { this._land_fasenda = value; } }
        }
    
        /// <summary>
        /// update_date is stored like any other value; no setter in this class changes it when
        /// other fields change.
        /// </summary>
        System.DateTime _update_date;
        public System.DateTime update_date {
            get { return this._update_date; }
            set { if (this._update_date != value) { this._update_date = value; } }
        }

        /// <summary>
        /// family_count is an sbyte, so it holds at most 127; it is not derived from any
        /// client_family rows.
        /// </summary>
        sbyte _family_count;
        public sbyte family_count
        {
            get { return this._family_count; }
            set { if (this._family_count != value) { this._family_count = value; } }
        }

        /// <summary>
        /// The override of the inherited long id; it reads and writes _id only.
        /// </summary>
        long _id;
        public override long id { 
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    }
}
