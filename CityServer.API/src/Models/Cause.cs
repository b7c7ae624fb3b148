/*
 * Lookup entry tied to a problem through the numeric ProblemId, not an object reference.
 */
namespace CityServer.API.Models
{
	public class Cause : BaseDictionaryEntity
	{
		public long ProblemId { get; set; }
	}
}
