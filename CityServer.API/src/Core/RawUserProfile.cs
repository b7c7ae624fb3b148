namespace CityServer.API.Core
{
    /// <summary>
    /// The answer to a sign-in: the session's token and api key for the user.
    /// </summary>
    public class RawUserProfile
    {
        public int Id { get; set; }
        public string token { get; set; }
        public string apikey { get; set; }
        public string user { get; set; }
        public string verify { get; set; }
    }
}
