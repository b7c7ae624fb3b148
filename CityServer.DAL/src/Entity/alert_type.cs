// ReSharper disable CheckNamespace
namespace CityServer.DAL.Entity
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Entity with an int key that overrides BaseEntity's id, plus the text columns name, lang and
    /// about.
    /// </summary>
    public class alert_type : BaseEntity<int>
    {
        public override int id { get; set; }
        public string name { get; set; }
        public string lang { get; set; }
        public string about { get; set; }
    }
}
