using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CityServer.DAL.Core
{
    /// <summary>
    /// Values are explicit from Unknown on: Browser is 0, Mobile 1, Unknown 7, IosApp 30,
    /// AndroidApp 31. Stored numbers must stay fixed when members are added.
    /// </summary>
    public enum Sources
    {
        /// <summary>
        /// The browser client.
        /// </summary>
        [Description("Browser")]
        Browser,

        [Description("Mobile")]
        Mobile,

        [Description("Unknown")]
        Unknown = 7,
        
        /// <summary>
        /// The iOS client
        /// </summary>
        [Description("iOSApp")]
        IosApp = 30,

        /// <summary>
        /// The android client
        /// </summary>
        [Description("AndroidApp")]
        AndroidApp = 31
    }
}
