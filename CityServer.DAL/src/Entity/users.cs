using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with login, surname, name, password, sid, phone and
    /// email strings, and nullable values for role_id, staff, kp_id, five execfor slots, version,
    /// counters and several SByte settings.
    /// </summary>
    public class users : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String login { get; set; }
        public System.String surname { get; set; }
        public System.String name { get; set; }
        public System.String password { get; set; }
        public System.String sid { get; set; }
        /// <summary>
        /// Every value-typed property from here on is nullable, so null marks an unset value and a
        /// reader must check HasValue or supply a default before using it.
        /// </summary>
        public Nullable<System.DateTime> last_enter { get; set; }
        public System.String phone { get; set; }
        public System.String email { get; set; }
        public Nullable<System.Int32> role_id { get; set; }
        public Nullable<System.Int32> staff { get; set; }
        public Nullable<System.Int32> is_work { get; set; }
        public Nullable<System.Int32> change_pass { get; set; }
        public Nullable<System.Int32> kp_id { get; set; }
        /// <summary>
        /// Five fixed execfor slots, matching in count the exec1 to exec5 slots on staff; a sixth
        /// value needs a new property.
        /// </summary>
        public Nullable<System.Int32> execfor1 { get; set; }
        public Nullable<System.Int32> execfor2 { get; set; }
        public Nullable<System.Int32> execfor3 { get; set; }
        public Nullable<System.Int32> execfor4 { get; set; }
        public Nullable<System.Int32> execfor5 { get; set; }
        public Nullable<System.Int32> version { get; set; }
        /// <summary>
        /// viewchange, candelete, deleted, canstrategic and dopcontrol_level are SByte?, so each is
        /// null or a value from -128 to 127.
        /// </summary>
        public Nullable<SByte> viewchange { get; set; }
        public Nullable<SByte> candelete { get; set; }
        /// <summary>
        /// Nullable Int32, so counting from null needs a default: (wrong_login_tries ?? 0) + 1
        /// turns null into 1 and 2 into 3.
        /// </summary>
        public Nullable<System.Int32> wrong_login_tries { get; set; }
        public Nullable<SByte> deleted { get; set; }
        public Nullable<SByte> canstrategic { get; set; }
        public Nullable<SByte> dopcontrol_level { get; set; }
    

    }

}
