/*
 * Declares no members, so any instance carries no data.
 */
using CityServer.DAL.Entity;

namespace CityServer.API.Services.Requests
{
    public class GetHistoryRequest
    {
	}
}
