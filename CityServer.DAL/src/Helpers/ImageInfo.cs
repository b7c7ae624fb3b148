namespace CityServer.DAL.Helpers
{
    /// <summary>
    /// One stored size of an appeal's photo: the box it is fitted into and the suffix of its file name.
    /// </summary>
    public class ImageInfo
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public string Suffix { get; set; }
    }
}
