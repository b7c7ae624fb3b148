/*
 * Holds a consult row with a required date plus user_id, problem_id and cause_id, none of them
 * nullable.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class cc_consult : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        /// <summary>
        /// date reads default(DateTime) until it is set; there is no null state.
        /// </summary>
        System.DateTime _date;
        public System.DateTime date {
            get { return this._date; }
            set { if (this._date != value) { this._date = value; } }
        }
    
        /// <summary>
        /// user_id, problem_id and cause_id are plain ints, so an unset one reads 0 rather than
        /// null, and the class cannot tell a real 0 from a missing value.
        /// </summary>
        int _user_id;
        public int user_id {
            get { return this._user_id; }
            set { if (this._user_id != value) { this._user_id = value; } }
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
    }
}
