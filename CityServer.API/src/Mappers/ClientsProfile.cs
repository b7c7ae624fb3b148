/*
 * Maps both the clients entity and a profile request onto the profile response, ignoring response
 * members that the source lacks.
 */
using AutoMapper;

namespace CityServer.API.Mappers
{
    public class ClientsProfile : Profile
    {
        public ClientsProfile()
        {
            CreateMap<DAL.Entity.clients, API.Services.ProfileResponse>().IgnoreAllUnmapped();
            CreateMap<API.Services.ProfileRequest, API.Services.ProfileResponse>().IgnoreAllUnmapped();
        }
    }
}
