/*
 * Street lookup entry that also carries its street type as a nested entry.
 */
namespace CityServer.API.Models
{
	public class Street : BaseDictionaryEntity
	{
		public StreetType StreetType { get; set; }
	}
}
