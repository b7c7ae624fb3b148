/*
 * Adds an AutoMapper helper that reflects over public instance properties and marks as ignored
 * each destination property that has no source property of the same name, so the map skips it.
 */
using AutoMapper;
using System.Reflection;
using System.Web;

namespace CityServer.API
{
    public static class AutoMapperExtension
    {
        public static IMappingExpression<TSource, TDestination> IgnoreAllUnmapped<TSource, TDestination>(this IMappingExpression<TSource, TDestination> expression)
        {
            var sourceType = typeof(TSource);
            var destinationProperties = typeof(TDestination).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var property in destinationProperties)
            {
                // Matching is by name only and is case-sensitive, so a source property with the
                // same name but a different type still counts as mapped.
                if (sourceType.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance) == null)
                {
                    expression.ForMember(property.Name, opt => opt.Ignore());
                }
            }
            return expression;
        }
    }
}
