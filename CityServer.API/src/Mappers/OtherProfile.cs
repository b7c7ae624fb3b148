/*
 * Maps a simple search, alert requests, and survey templates, fields and variants between API and
 * data types. A survey template maps to both SurveyLine and SurveyModel, and every map ignores
 * destination members its source lacks.
 */
using AutoMapper;
using CityServer.API.Services;
using CityServer.API.Services.Requests;
using CityServer.DAL;
using CityServer.DAL.Entity;

namespace CityServer.API.Mappers
{
    public class OtherProfile : Profile
    {
        public OtherProfile()
        {
            CreateMap<SimpleSearch, SimpleSearchCV>().IgnoreAllUnmapped();
            CreateMap<survey_template, SurveyLine>().IgnoreAllUnmapped();
            CreateMap<survey_template, SurveyModel>().IgnoreAllUnmapped();
            CreateMap<survey_field, SurveyField>().IgnoreAllUnmapped();
            CreateMap<survey_variant, SurveyVariant>().IgnoreAllUnmapped();
            CreateMap<AlertRequest, alert>().IgnoreAllUnmapped();
        }
    }

}
