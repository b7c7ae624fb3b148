/*
 * A client's identity and contact data, with the location held in a nested Address.
 */
namespace CityServer.API.Models
{
	public class Client
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string Surname { get; set; }
		public Address Address { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
	}
}
