/*
 * Shared shape for lookup entries: a numeric id, a name and a NameUkr variant.
 */
namespace CityServer.API.Models
{
	public class BaseDictionaryEntity
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string NameUkr { get; set; }
	}
}
