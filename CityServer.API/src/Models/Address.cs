/*
 * Groups one location: city, street, house details, entrance, flat, door code and ownership type.
 */
namespace CityServer.API.Models
{
	public class Address
	{
		public City City { get; set; }
		public Street Street { get; set; }
		public string House { get; set; }
		public string Entrance { get; set; }
		public string Flat { get; set; }
		public string DoorCode { get; set; }
		public OwnershipType OwnershipType { get; set; }
	}
}
