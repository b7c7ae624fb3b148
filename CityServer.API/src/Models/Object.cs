/*
 * Lookup entry; inside this namespace the name Object resolves here, not to System.Object.
 */
namespace CityServer.API.Models
{
	public class Object : BaseDictionaryEntity { }
}
