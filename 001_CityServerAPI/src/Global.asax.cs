using System;
using AutoMapper;
using CityServer.API.Mappers;
using CityServer.DAL.Code;

namespace CityServer.API
{
    /// <summary>
    /// The application's start: registers the AutoMapper profiles and runs the DAL's start-up helpers.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            Mapper.Initialize(cfg =>
            {
                cfg.AddProfile<ChatProfile>();
                cfg.AddProfile<ClientsProfile>();
                cfg.AddProfile<ContactProfile>();
                cfg.AddProfile<OtherProfile>();
            });
            DALModule.Register();
            AppConfigHelper.initcclists();
        }

        /// <summary>
        /// Mono's WCF can't read a request body that is empty or has no content type, and the
        /// exception ends the host: such a body is handed on as raw bytes instead, which an operation
        /// without parameters ignores and one with a parameter answers with a JSON error.
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            if (Request.HttpMethod != "GET" && (Request.ContentLength == 0 || string.IsNullOrEmpty(Request.ContentType)))
                Request.ContentType = "application/octet-stream";
        }
    }
}
