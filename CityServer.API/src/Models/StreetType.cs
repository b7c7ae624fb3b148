/*
 * Street type entry that adds short forms of both inherited names.
 */
namespace CityServer.API.Models
{
	public class StreetType : BaseDictionaryEntity
	{
		public string ShortName { get; set; }
		public string ShortNameUkr { get; set; }
	}
}
