/*
 * Ownership type lookup entry that adds nothing to the inherited id and names.
 */
namespace CityServer.API.Models
{
	public class OwnershipType : BaseDictionaryEntity { }
}
