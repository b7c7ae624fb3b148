/*
 * Holds a news item in paired texts: title, desc, text, meta_keywords and meta_description each
 * come with a _ukr twin, plus an image string, a date and an is_shown marker.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_cc_news : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        /// <summary>
        /// Each base field and its _ukr twin are independent strings: setting title leaves
        /// title_ukr as it was, and either may be null.
        /// </summary>
        string _title;
        public string title {
            get { return this._title; }
            set { if (this._title != value) { this._title = value; } }
        }
    
        string _title_ukr;
        public string title_ukr {
            get { return this._title_ukr; }
            set { if (this._title_ukr != value) { this._title_ukr = value; } }
        }
    
        string _desc;
        public string desc {
            get { return this._desc; }
            set { if (this._desc != value) { this._desc = value; } }
        }
    
        string _desc_ukr;
        public string desc_ukr {
            get { return this._desc_ukr; }
            set { if (this._desc_ukr != value) { this._desc_ukr = value; } }
        }
    
        string _text;
        public string text {
            get { return this._text; }
            set { if (this._text != value) { this._text = value; } }
        }
    
        string _text_ukr;
        public string text_ukr {
            get { return this._text_ukr; }
            set { if (this._text_ukr != value) { this._text_ukr = value; } }
        }
    
        /// <summary>
        /// image is a single string with no _ukr twin; nothing here checks what it names.
        /// </summary>
        string _image;
        public string image {
            get { return this._image; }
            set { if (this._image != value) { this._image = value; } }
        }
    
        /// <summary>
        /// date is non-nullable and reads default(DateTime) until set.
        /// </summary>
        System.DateTime _date;
        public System.DateTime date {
            get { return this._date; }
            set { if (this._date != value) { this._date = value; } }
        }
    
        string _meta_keywords;
        public string meta_keywords {
            get { return this._meta_keywords; }
            set { if (this._meta_keywords != value) { this._meta_keywords = value; } }
        }
    
        string _meta_keywords_ukr;
        public string meta_keywords_ukr {
            get { return this._meta_keywords_ukr; }
            set { if (this._meta_keywords_ukr != value) { this._meta_keywords_ukr = value; } }
        }
    
        string _meta_description;
        public string meta_description {
            get { return this._meta_description; }
            set { if (this._meta_description != value) { this._meta_description = value; } }
        }
    
        string _meta_description_ukr;
        public string meta_description_ukr {
            get { return this._meta_description_ukr; }
            set { if (this._meta_description_ukr != value) { this._meta_description_ukr = value; } }
        }
    
        /// <summary>
        /// is_shown is a non-nullable sbyte that reads 0 until set; any value from -128 to 127 is
        /// stored, and the class gives none a meaning.
        /// </summary>
        sbyte _is_shown;
        public sbyte is_shown {
            get { return this._is_shown; }
            set { if (this._is_shown != value) { this._is_shown = value; } }
        }
    }
}
