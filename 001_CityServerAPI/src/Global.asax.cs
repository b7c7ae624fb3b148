using System;
using AutoMapper;
using CityServer.API.Core;
using CityServer.API.Mappers;
using CityServer.DAL.Code;
using Newtonsoft.Json;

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
        /// Mono's WCF reads the body before any operation runs and ends the host when it can't start:
        /// a method other than GET and POST, a POST without a Content-Type or with one it can't parse,
        /// an empty JSON or XML body. The first is answered 405 here; the others go on as a raw body,
        /// so an operation without a body runs as under IIS and one with a body answers 400.
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            if (Request.HttpMethod != "GET" && Request.HttpMethod != "POST")
            {
                Response.StatusCode = 405;
                Response.ContentType = "application/json";
                Response.Write(JsonConvert.SerializeObject(new ErrorDetail(ErrorCode.InvalidParameters, "Method not allowed: " + Request.HttpMethod)));
                CompleteRequest();
                return;
            }
            if (Request.HttpMethod == "POST" && (Request.ContentLength == 0 || !IsContentType(Request.ContentType)))
                Request.ContentType = "application/octet-stream";
        }

        private static bool IsContentType(string value)
        {
            try
            {
                new System.Net.Mime.ContentType(value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
