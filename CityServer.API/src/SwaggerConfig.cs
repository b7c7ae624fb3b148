/*
 * Registers Swashbuckle on the global Web API configuration with a single "v1" document and an API
 * key scheme read from a header named "apiKey". The Swagger UI keeps its default settings.
 */
using System.Web.Http;
using Swashbuckle.Application;

namespace CityServer.API
{
    public class SwaggerConfig
    {
        public static void Register()
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;

            GlobalConfiguration.Configuration
                .EnableSwagger(c =>
                {
                    c.SingleApiVersion("v1", "CityServer.API");
                    c.ApiKey("apiKey")
                        .Description("API Key Authentication")
                        .Name("apiKey")
                        .In("header");

                })
                .EnableSwaggerUi(c =>
                {
                });
        }
    }
}
