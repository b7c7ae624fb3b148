/*
 * Holds one family member for a client_id: fio, a kinship sbyte, birthday and pasport as strings,
 * and two int registration fields.
 */
namespace CityServer.DAL.Entity
{
    public class client_family : BaseEntity<long>
    {
        long _client_id;
        public long client_id
        {
            get { return this._client_id; }
            set { if (this._client_id != value) { this._client_id = value; } }
        }
    
        string _fio;
        public string fio
        {
            get { return this._fio; }
            set { if (this._fio != value) { this._fio = value; } }
        }
    
        /// <summary>
        /// kinship is an sbyte, like the key of dir_kinship and dead_kinship in client_details;
        /// this class does not check that the value exists there.
        /// </summary>
        sbyte _kinship;
        public sbyte kinship
        {
            get { return this._kinship; }
            set { if (this._kinship != value) { this._kinship = value; } }
        }
    
        /// <summary>
        /// birthday is a string here, unlike the DateTime birthday in client_details and clients,
        /// so any text is accepted and no date parsing happens.
        /// </summary>
        string _birthday;
        public string birthday
        {
            get { return this._birthday; }
            set { if (this._birthday != value) { this._birthday = value; } }
        }
    
        string _pasport;
        public string pasport
        {
            get { return this._pasport; }
            set { if (this._pasport != value) { this._pasport = value; } }
        }
    
        /// <summary>
        /// reg_house and reg_city are plain ints that read 0 until set.
        /// </summary>
        int _reg_house;
        public int reg_house
        {
            get { return this._reg_house; }
            set { if (this._reg_house != value) { this._reg_house = value; } }
        }
    
        int _reg_city;
        public int reg_city
        {
            get { return this._reg_city; }
            set { if (this._reg_city != value) { this._reg_city = value; } }
        }

        long _id;
        public override long id
        {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    }
}
