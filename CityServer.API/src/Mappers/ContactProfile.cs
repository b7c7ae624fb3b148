/*
 * Maps contact center entities to and from Contact, and collapses three statistics request shapes
 * into one StatisticsRequestCV. Every map ignores destination members that are missing from its
 * source.
 */
using AutoMapper;
using CityServer.DAL.Entity;
using CityServer.API.Core;
using CityServer.API.Services;

namespace CityServer.API.Mappers
{
    public class ContactProfile : Profile
    {
        public ContactProfile()
        {
            CreateMap<contact_center, Contact>().IgnoreAllUnmapped();
            CreateMap<Contact, contact_center>().IgnoreAllUnmapped();
            CreateMap<StatisticsRequest, StatisticsRequestCV>().IgnoreAllUnmapped();
            CreateMap<StatisticsCPDRequest, StatisticsRequestCV>().IgnoreAllUnmapped();
            CreateMap<StatisticsPCRequest, StatisticsRequestCV>().IgnoreAllUnmapped();
        }
    }
}
