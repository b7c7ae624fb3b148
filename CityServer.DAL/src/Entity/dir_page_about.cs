/*
 * Holds a page row: title, text, metakeyw and metadesc each with a _ukr twin, a required sbyte
 * priority, and optional show_in_footer and misc_info markers.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_page_about : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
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
    
        /// <summary>
        /// text and text_ukr are independent strings; either may be null while the other is filled.
        /// </summary>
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
        /// priority is a non-nullable sbyte from -128 to 127 that reads 0 until set; nothing here
        /// sorts pages by it.
        /// </summary>
        sbyte _priority;
        public sbyte priority {
            get { return this._priority; }
            set { if (this._priority != value) { this._priority = value; } }
        }
    
        /// <summary>
        /// metakeyw, metadesc and their twins are independent strings; either member of a pair may
        /// be null while the other is filled.
        /// </summary>
        string _metakeyw;
        public string metakeyw {
            get { return this._metakeyw; }
            set { if (this._metakeyw != value) { this._metakeyw = value; } }
        }
    
        string _metakeyw_ukr;
        public string metakeyw_ukr {
            get { return this._metakeyw_ukr; }
            set { if (this._metakeyw_ukr != value) { this._metakeyw_ukr = value; } }
        }
    
        string _metadesc;
        public string metadesc {
            get { return this._metadesc; }
            set { if (this._metadesc != value) { this._metadesc = value; } }
        }
    
        string _metadesc_ukr;
        public string metadesc_ukr {
            get { return this._metadesc_ukr; }
            set { if (this._metadesc_ukr != value) { this._metadesc_ukr = value; } }
        }
    
        /// <summary>
        /// show_in_footer and misc_info are sbyte?, so null, 0 and other values are three distinct
        /// states.
        /// </summary>
        sbyte? _show_in_footer;
        public Nullable<sbyte> show_in_footer {
            get { return this._show_in_footer; }
            set { if (this._show_in_footer != value) { this._show_in_footer = value; } }
        }
    
        sbyte? _misc_info;
        public Nullable<sbyte> misc_info {
            get { return this._misc_info; }
            set { if (this._misc_info != value) { this._misc_info = value; } }
        }
    }
}
