using System.ComponentModel;

namespace CityServer.BLL.Core
{
    /// <summary>
    /// Values are explicit ints 0 to 5, so stored or transmitted numbers map to fixed variants;
    /// renumbering or reordering members would change what existing values mean. The Description
    /// text is the display label, separate from the member name.
    /// </summary>
    public enum ImageFormats : int
    {
        /// <summary>
        /// Creates an image with its original size.
        /// </summary>
        [Description("Original")]
        Original = 0,

        /// <summary>
        /// Creates an image that is used for a browser list
        /// </summary>
        [Description("Broser List")]
        BrowserList = 1,

        /// <summary>
        /// Creates an image that is used for a browser detail
        /// </summary>
        [Description("Broser Detail")]
        BrowserDetail = 2,

        /// <summary>
        /// Creates an image that is used for iOS tablets and phones
        /// </summary>
        [Description("iOS")]
        iOS = 3,

        /// <summary>
        /// Creates an image that is used for android tablets and phones
        /// </summary>
        [Description("Android")]
        Android = 4,

        /// <summary>
        /// Creates an image that is used for a max size for browser or app
        /// </summary>
        [Description("MaxSize")]
        MaxSize = 5
    }
}
