/*
 * Holds one row of site settings as a flat set of properties: display texts and their _ukr twins,
 * a map position, social ids and links, SMTP values, keys, and many numeric markers. Each property
 * wraps a private field, and its setter writes only when the new value differs from the stored
 * one, so the end state is the same as a plain assignment. No property reads or changes another.
 * Related values such as lat and lng, or the smtp group, stay consistent only if whoever sets them
 * keeps them so. Nullable types keep null apart from zero or false.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    /// <summary>
    /// Closes BaseEntity&lt;int&gt;, so the key is an int, and the override below replaces the
    /// inherited accessors with its own _id field.
    /// </summary>
    public class app_config : BaseEntity<int>
    {
        int _id;
        /// <summary>
        /// Reads and writes go to _id, not to the storage of the base auto-property. Example: with
        /// _id at 0, setting 0 makes the test false and nothing is written; setting 7 writes 7.
        /// </summary>
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        string _name;
        public string name {
            // String != compares text, not references, so assigning an equal copy writes nothing;
            // null over null is skipped too, while null over "x" is written.
            get { return this._name; }
            set { if (this._name != value) { this._name = value; } }
        }
    
        /// <summary>
        /// name and name_ukr are independent strings: setting one never touches the other. The same
        /// holds for every base/_ukr pair below, such as subname, type, title, phonesTitle,
        /// streetPlaceholder, streetTooltip and outerLinkName.
        /// </summary>
        string _name_ukr;
        public string name_ukr {
            get { return this._name_ukr; }
            set { if (this._name_ukr != value) { this._name_ukr = value; } }
        }
    
        string _subname;
        public string subname {
            get { return this._subname; }
            set { if (this._subname != value) { this._subname = value; } }
        }
    
        string _subname_ukr;
        public string subname_ukr {
            get { return this._subname_ukr; }
            set { if (this._subname_ukr != value) { this._subname_ukr = value; } }
        }
    
        string _type;
        public string type {
            get { return this._type; }
            set { if (this._type != value) { this._type = value; } }
        }
    
        string _type_ukr;
        public string type_ukr {
            get { return this._type_ukr; }
            set { if (this._type_ukr != value) { this._type_ukr = value; } }
        }
    
        /// <summary>
        /// lat and lng are separate double? values, each null until set; nothing ties them
        /// together, so one can hold a number while the other is still null.
        /// </summary>
        double? _lat;
        public Nullable<double> lat {
            get { return this._lat; }
            // Lifted comparison: with _lat null and value 50.5 the test is true and 50.5 is
            // stored; with both null it is false and nothing is written.
            set { if (this._lat != value) { this._lat = value; } }
        }
    
        double? _lng;
        public Nullable<double> lng {
            get { return this._lng; }
            set { if (this._lng != value) { this._lng = value; } }
        }
    
        /// <summary>
        /// zoom holds -128 to 127 or null; a wider number must be converted to sbyte before it can
        /// be assigned.
        /// </summary>
        sbyte? _zoom;
        public Nullable<sbyte> zoom {
            get { return this._zoom; }
            set { if (this._zoom != value) { this._zoom = value; } }
        }
    
        /// <summary>
        /// phones is one string; any list of numbers inside it is kept exactly as given, with no
        /// parsing here, and it is separate from messengersPhone further down.
        /// </summary>
        string _phones;
        public string phones {
            get { return this._phones; }
            set { if (this._phones != value) { this._phones = value; } }
        }
    
        string _lang;
        public string lang {
            get { return this._lang; }
            set { if (this._lang != value) { this._lang = value; } }
        }
    
        string _bg;
        public string bg {
            get { return this._bg; }
            set { if (this._bg != value) { this._bg = value; } }
        }
    
        string _logo;
        public string logo {
            get { return this._logo; }
            set { if (this._logo != value) { this._logo = value; } }
        }
    
        string _theme;
        public string theme {
            get { return this._theme; }
            set { if (this._theme != value) { this._theme = value; } }
        }
    
        string _headerTextColor;
        public string headerTextColor {
            get { return this._headerTextColor; }
            set { if (this._headerTextColor != value) { this._headerTextColor = value; } }
        }
    
        string _headerTextShadow;
        public string headerTextShadow {
            get { return this._headerTextShadow; }
            set { if (this._headerTextShadow != value) { this._headerTextShadow = value; } }
        }
    
        /// <summary>
        /// designVersion is a string, not a number, so versions compare as text in the setter; it
        /// is unrelated to the int? version property below.
        /// </summary>
        string _designVersion;
        public string designVersion {
            get { return this._designVersion; }
            set { if (this._designVersion != value) { this._designVersion = value; } }
        }
    
        string _outerLinkName;
        public string outerLinkName {
            get { return this._outerLinkName; }
            set { if (this._outerLinkName != value) { this._outerLinkName = value; } }
        }
    
        string _outerLinkName_ukr;
        public string outerLinkName_ukr {
            get { return this._outerLinkName_ukr; }
            set { if (this._outerLinkName_ukr != value) { this._outerLinkName_ukr = value; } }
        }
    
        /// <summary>
        /// outerLinkHref is kept apart from outerLinkName and outerLinkName_ukr; the class does not
        /// check that a name has a matching href.
        /// </summary>
        string _outerLinkHref;
        public string outerLinkHref {
            get { return this._outerLinkHref; }
            set { if (this._outerLinkHref != value) { this._outerLinkHref = value; } }
        }
    
        /// <summary>
        /// vkSecureKey, fbSecureKey, okPublicKey and okSecureKey are strings returned exactly as
        /// assigned; the class applies no transformation to any of them.
        /// </summary>
        string _vkSecureKey;
        public string vkSecureKey {
            get { return this._vkSecureKey; }
            set { if (this._vkSecureKey != value) { this._vkSecureKey = value; } }
        }
    
        /// <summary>
        /// vkAppID, fbAppID and okAppID are long?, so ids beyond the int range fit, and null marks
        /// an unset id apart from 0.
        /// </summary>
        long? _vkAppID;
        public Nullable<long> vkAppID {
            get { return this._vkAppID; }
            set { if (this._vkAppID != value) { this._vkAppID = value; } }
        }
    
        string _fbSecureKey;
        public string fbSecureKey {
            get { return this._fbSecureKey; }
            set { if (this._fbSecureKey != value) { this._fbSecureKey = value; } }
        }
    
        long? _fbAppID;
        public Nullable<long> fbAppID {
            get { return this._fbAppID; }
            set { if (this._fbAppID != value) { this._fbAppID = value; } }
        }
    
        string _okPublicKey;
        public string okPublicKey {
            get { return this._okPublicKey; }
            set { if (this._okPublicKey != value) { this._okPublicKey = value; } }
        }
    
        string _okSecureKey;
        public string okSecureKey {
            get { return this._okSecureKey; }
            set { if (this._okSecureKey != value) { this._okSecureKey = value; } }
        }
    
        long? _okAppID;
        public Nullable<long> okAppID {
            get { return this._okAppID; }
            set { if (this._okAppID != value) { this._okAppID = value; } }
        }
    
        /// <summary>
        /// vkLink, fbLink, okLink, twLink, ytLink, igLink and gpLink are seven independent strings;
        /// none is built from the app ids or keys above.
        /// </summary>
        string _vkLink;
        public string vkLink {
            get { return this._vkLink; }
            set { if (this._vkLink != value) { this._vkLink = value; } }
        }
    
        string _fbLink;
        public string fbLink {
            get { return this._fbLink; }
            set { if (this._fbLink != value) { this._fbLink = value; } }
        }
    
        string _okLink;
        public string okLink {
            get { return this._okLink; }
            set { if (this._okLink != value) { this._okLink = value; } }
        }
    
        string _twLink;
        public string twLink {
            get { return this._twLink; }
            set { if (this._twLink != value) { this._twLink = value; } }
        }
    
        string _ytLink;
        public string ytLink {
            get { return this._ytLink; }
            set { if (this._ytLink != value) { this._ytLink = value; } }
        }
    
        string _igLink;
        public string igLink {
            get { return this._igLink; }
            set { if (this._igLink != value) { this._igLink = value; } }
        }
    
        string _gpLink;
        public string gpLink {
            get { return this._gpLink; }
            set { if (this._gpLink != value) { this._gpLink = value; } }
        }
    
        /// <summary>
        /// prepaidDate is DateTime?, so null stays distinct from default(DateTime); the setter
        /// treats two nulls as equal and skips the write.
        /// </summary>
        System.DateTime? _prepaidDate;
        public Nullable<System.DateTime> prepaidDate {
            get { return this._prepaidDate; }
            set { if (this._prepaidDate != value) { this._prepaidDate = value; } }
        }
    
        /// <summary>
        /// mode and the other sbyte? markers here, such as streetType, citySelectType, showNews,
        /// login_by_phone, send_to_exec, required_exec, positive_statuses and lanlenor_integration,
        /// each have three kinds of state: null, 0 and any other value. The class gives none of
        /// these values a meaning.
        /// </summary>
        sbyte? _mode;
        public Nullable<sbyte> mode {
            get { return this._mode; }
            set { if (this._mode != value) { this._mode = value; } }
        }
    
        /// <summary>
        /// version is int? with no range applied; any int, including negatives, is stored as given.
        /// </summary>
        int? _version;
        public Nullable<int> version {
            get { return this._version; }
            set { if (this._version != value) { this._version = value; } }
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
    
        string _phonesTitle;
        public string phonesTitle {
            get { return this._phonesTitle; }
            set { if (this._phonesTitle != value) { this._phonesTitle = value; } }
        }
    
        string _phonesTitle_ukr;
        public string phonesTitle_ukr {
            get { return this._phonesTitle_ukr; }
            set { if (this._phonesTitle_ukr != value) { this._phonesTitle_ukr = value; } }
        }
    
        string _streetPlaceholder;
        public string streetPlaceholder {
            get { return this._streetPlaceholder; }
            set { if (this._streetPlaceholder != value) { this._streetPlaceholder = value; } }
        }
    
        string _streetPlaceholder_ukr;
        public string streetPlaceholder_ukr {
            get { return this._streetPlaceholder_ukr; }
            set { if (this._streetPlaceholder_ukr != value) { this._streetPlaceholder_ukr = value; } }
        }
    
        string _streetTooltip;
        public string streetTooltip {
            get { return this._streetTooltip; }
            set { if (this._streetTooltip != value) { this._streetTooltip = value; } }
        }
    
        string _streetTooltip_ukr;
        public string streetTooltip_ukr {
            get { return this._streetTooltip_ukr; }
            set { if (this._streetTooltip_ukr != value) { this._streetTooltip_ukr = value; } }
        }
    
        sbyte? _streetType;
        public Nullable<sbyte> streetType {
            get { return this._streetType; }
            set { if (this._streetType != value) { this._streetType = value; } }
        }
    
        sbyte? _citySelectType;
        public Nullable<sbyte> citySelectType {
            get { return this._citySelectType; }
            set { if (this._citySelectType != value) { this._citySelectType = value; } }
        }
    
        sbyte? _showNews;
        public Nullable<sbyte> showNews {
            get { return this._showNews; }
            set { if (this._showNews != value) { this._showNews = value; } }
        }
    
        sbyte? _login_by_phone;
        public Nullable<sbyte> login_by_phone {
            get { return this._login_by_phone; }
            set { if (this._login_by_phone != value) { this._login_by_phone = value; } }
        }
    
        /// <summary>
        /// googleMapApiPublic and googleMapApiAdmin are two separate strings; nothing here chooses
        /// between them.
        /// </summary>
        string _googleMapApiPublic;
        public string googleMapApiPublic {
            get { return this._googleMapApiPublic; }
            set { if (this._googleMapApiPublic != value) { this._googleMapApiPublic = value; } }
        }
    
        string _googleMapApiAdmin;
        public string googleMapApiAdmin {
            get { return this._googleMapApiAdmin; }
            set { if (this._googleMapApiAdmin != value) { this._googleMapApiAdmin = value; } }
        }
    
        /// <summary>
        /// googleAnaliticsScript is stored and returned as raw text; the class neither checks it
        /// nor changes it.
        /// </summary>
        string _googleAnaliticsScript;
        public string googleAnaliticsScript {
            get { return this._googleAnaliticsScript; }
            set { if (this._googleAnaliticsScript != value) { this._googleAnaliticsScript = value; } }
        }
    
        string _report_header;
        public string report_header {
            get { return this._report_header; }
            set { if (this._report_header != value) { this._report_header = value; } }
        }
    
        /// <summary>
        /// hide_works and area_select are int? rather than sbyte? like the markers above, so they
        /// accept the full int range plus null.
        /// </summary>
        int? _hide_works;
        public Nullable<int> hide_works {
            get { return this._hide_works; }
            set { if (this._hide_works != value) { this._hide_works = value; } }
        }
    
        int? _area_select;
        public Nullable<int> area_select {
            get { return this._area_select; }
            set { if (this._area_select != value) { this._area_select = value; } }
        }
    
        /// <summary>
        /// salt is a string held as given; nothing in this class derives it, checks it or uses it.
        /// </summary>
        string _salt;
        public string salt {
            get { return this._salt; }
            set { if (this._salt != value) { this._salt = value; } }
        }
    
        /// <summary>
        /// valid is bool?, so it has three states; null is not read as false by anything in this
        /// class.
        /// </summary>
        bool? _valid;
        public Nullable<bool> valid {
            get { return this._valid; }
            set { if (this._valid != value) { this._valid = value; } }
        }
    
        /// <summary>
        /// smtpUseDefaultCredentials, smtpHost, smtpPort, smtpFrom, smtpEnableSsl, smtpUsername and
        /// smtpPassword are separate nullable values. No property checks that the group is complete
        /// or consistent, for example that a username comes with a password.
        /// </summary>
        bool? _smtpUseDefaultCredentials;
        public Nullable<bool> smtpUseDefaultCredentials {
            get { return this._smtpUseDefaultCredentials; }
            set { if (this._smtpUseDefaultCredentials != value) { this._smtpUseDefaultCredentials = value; } }
        }
    
        string _smtpHost;
        public string smtpHost {
            get { return this._smtpHost; }
            set { if (this._smtpHost != value) { this._smtpHost = value; } }
        }
    
        /// <summary>
        /// Any int, including 0 and negatives, is stored as given; null stays distinct from 0 and
        /// no port range is applied here.
        /// </summary>
        int? _smtpPort;
        public Nullable<int> smtpPort {
            get { return this._smtpPort; }
            set { if (this._smtpPort != value) { this._smtpPort = value; } }
        }
    
        string _smtpFrom;
        public string smtpFrom {
            get { return this._smtpFrom; }
            set { if (this._smtpFrom != value) { this._smtpFrom = value; } }
        }
    
        bool? _smtpEnableSsl;
        public Nullable<bool> smtpEnableSsl {
            get { return this._smtpEnableSsl; }
            set { if (this._smtpEnableSsl != value) { this._smtpEnableSsl = value; } }
        }
    
        string _smtpUsername;
        public string smtpUsername {
            get { return this._smtpUsername; }
            set { if (this._smtpUsername != value) { this._smtpUsername = value; } }
        }
    
        string _smtpPassword;
        public string smtpPassword {
            get { return this._smtpPassword; }
            set { if (this._smtpPassword != value) { this._smtpPassword = value; } }
        }
    
        sbyte? _send_to_exec;
        public Nullable<sbyte> send_to_exec {
            get { return this._send_to_exec; }
            set { if (this._send_to_exec != value) { this._send_to_exec = value; } }
        }
    
        /// <summary>
        /// infobip_login and infobip_pass are plain strings like the SMTP credentials, returned
        /// exactly as assigned.
        /// </summary>
        string _infobip_login;
        public string infobip_login {
            get { return this._infobip_login; }
            set { if (this._infobip_login != value) { this._infobip_login = value; } }
        }
    
        string _infobip_pass;
        public string infobip_pass {
            get { return this._infobip_pass; }
            set { if (this._infobip_pass != value) { this._infobip_pass = value; } }
        }
    
        sbyte? _required_exec;
        public Nullable<sbyte> required_exec {
            get { return this._required_exec; }
            set { if (this._required_exec != value) { this._required_exec = value; } }
        }
    
        /// <summary>
        /// close_msg is one string with no _ukr twin, unlike most display texts in this class.
        /// </summary>
        string _close_msg;
        public string close_msg {
            get { return this._close_msg; }
            set { if (this._close_msg != value) { this._close_msg = value; } }
        }
    
        sbyte? _positive_statuses;
        public Nullable<sbyte> positive_statuses {
            get { return this._positive_statuses; }
            set { if (this._positive_statuses != value) { this._positive_statuses = value; } }
        }
    
        /// <summary>
        /// street_msg_ru and street_msg_uk use _ru and _uk suffixes rather than the _ukr form used
        /// above; the code treats them as two unrelated strings.
        /// </summary>
        string _street_msg_ru;
        public string street_msg_ru {
            get { return this._street_msg_ru; }
            set { if (this._street_msg_ru != value) { this._street_msg_ru = value; } }
        }
    
        string _street_msg_uk;
        public string street_msg_uk {
            get { return this._street_msg_uk; }
            set { if (this._street_msg_uk != value) { this._street_msg_uk = value; } }
        }
    
        sbyte? _lanlenor_integration;
        public Nullable<sbyte> lanlenor_integration {
            get { return this._lanlenor_integration; }
            set { if (this._lanlenor_integration != value) { this._lanlenor_integration = value; } }
        }
    
        /// <summary>
        /// lanlenor_integration_exec is int?, while lanlenor_integration beside it is sbyte?;
        /// setting one leaves the other unchanged.
        /// </summary>
        int? _lanlenor_integration_exec;
        public Nullable<int> lanlenor_integration_exec {
            get { return this._lanlenor_integration_exec; }
            set { if (this._lanlenor_integration_exec != value) { this._lanlenor_integration_exec = value; } }
        }

        /// <summary>
        /// base_domain is a plain string; nothing here parses it or checks its form.
        /// </summary>
        string _base_domain;
        public string base_domain { 
            get { return this._base_domain; }
            set { if (this._base_domain != value) { this._base_domain = value; } } 
        }

        /// <summary>
        /// messengersPhone is separate from phones; changing one leaves the other as it was.
        /// </summary>
        string _messengersPhone;
        public string messengersPhone
        {
            get { return this._messengersPhone; }
            set { if (this._messengersPhone != value) { this._messengersPhone = value; } }
        }
    }
}
