/*
 * Token lookup entry that has only the inherited id and two names.
 */
namespace CityServer.API.Models
{
    public class Token : BaseDictionaryEntity { }
}
