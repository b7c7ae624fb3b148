/*
 * Holds a settings row of an int build, update_path and pathdocs strings, an int server_save and a
 * test_connection string.
 */
namespace CityServer.DAL.Entity
{
    public class oldconfig : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        /// <summary>
        /// build and server_save are plain ints that read 0 until set, so an unset value cannot be
        /// told from a real 0.
        /// </summary>
        int _build;
        public int build {
            get { return this._build; }
            set { if (this._build != value) { this._build = value; } }
        }
    
        /// <summary>
        /// update_path and pathdocs are stored as given; nothing here checks that they exist.
        /// </summary>
        string _update_path;
        public string update_path {
            get { return this._update_path; }
            set { if (this._update_path != value) { this._update_path = value; } }
        }
    
        string _pathdocs;
        public string pathdocs {
            get { return this._pathdocs; }
            set { if (this._pathdocs != value) { this._pathdocs = value; } }
        }
    
        int _server_save;
        public int server_save {
            get { return this._server_save; }
            set { if (this._server_save != value) { this._server_save = value; } }
        }

        /// <summary>
        /// test_connection is a plain string; this class opens nothing and only stores the text.
        /// </summary>
        string _test_connection;
        public string test_connection
        {
            get { return this._test_connection; }
            set { if (this._test_connection != value) { this._test_connection = value; } }
        }
    }
}
