/*
 * Pairs a service name with its URL, both as plain strings.
 */
using System.Web;

namespace CityServer.API.Services.Requests
{
    public class ServiceRegistrationModel
    {
        public string ServiceName { get; set; }
        public string Url { get; set; }
    }
}
