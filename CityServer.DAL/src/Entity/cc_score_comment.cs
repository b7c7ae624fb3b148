/*
 * Holds a score with a comment: optional cc_id, client_id, score, created, commentdate and
 * parent_id values, plus the comment text. Every field except id and comment is nullable.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class cc_score_comment : BaseEntity<long>
    {
        long _id;
        public override long id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        long? _cc_id;
        public Nullable<long> cc_id {
            get { return this._cc_id; }
            set { if (this._cc_id != value) { this._cc_id = value; } }
        }
    
        int? _client_id;
        public Nullable<int> client_id {
            get { return this._client_id; }
            set { if (this._client_id != value) { this._client_id = value; } }
        }
    
        /// <summary>
        /// score is int?, so null means no score and is distinct from 0; no range is applied.
        /// </summary>
        int? _score;
        public Nullable<int> score {
            get { return this._score; }
            set { if (this._score != value) { this._score = value; } }
        }
    
        string _comment;
        public string comment {
            get { return this._comment; }
            set { if (this._comment != value) { this._comment = value; } }
        }
    
        /// <summary>
        /// created and commentdate are separate DateTime? values; neither is filled from the other.
        /// </summary>
        System.DateTime? _created;
        public Nullable<System.DateTime> created {
            get { return this._created; }
            set { if (this._created != value) { this._created = value; } }
        }
    
        System.DateTime? _commentdate;
        public Nullable<System.DateTime> commentdate {
            get { return this._commentdate; }
            set { if (this._commentdate != value) { this._commentdate = value; } }
        }
    
        /// <summary>
        /// parent_id is long?, the same type as id; null stays distinct from 0 and no link is
        /// checked here.
        /// </summary>
        long? _parent_id;
        public Nullable<long> parent_id {
            get { return this._parent_id; }
            set { if (this._parent_id != value) { this._parent_id = value; } }
        }
    }
}
