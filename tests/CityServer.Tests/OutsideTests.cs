using Xunit;

namespace CityServer.Tests
{
    /// <summary>
    /// Jobs that answer from an outside server: here the geocoder (the stand-in stubs/outside on
    /// 127.0.0.1:8089 answers from its places.json).
    /// </summary>
    public class OutsideTests
    {
        private const string GetGeoList = "/Services/Dictionary.svc/json/getgeolist";

        [Fact]
        public void GetGeoList_AnswersTheNearestAddressFromTheGeocoder()
        {
            // A few metres from house 10 on the seeded street Соборності of Полтава.
            var reply = Api.Post(GetGeoList, new { lat = 49.58872, lng = 34.55395 });
            Assert.Equal(200, reply.Status);
            Assert.Equal("Полтава, вул. Соборності, 10", (string)reply.Json["results"][0]["formatted_address"]);

            // No address near the point: the geocoder answers {} and the address is empty.
            var nowhere = Api.Post(GetGeoList, new { lat = 50.4501, lng = 30.5234 });
            Assert.Equal(200, nowhere.Status);
            Assert.Equal("", (string)nowhere.Json["results"][0]["formatted_address"]);
        }
    }
}
