using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Xml;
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
        /// an empty JSON or XML body; a JSON body that doesn't parse is never answered. The first and
        /// the last are answered here (405, 400); the others go on as a raw body, so an operation
        /// without a body runs as under IIS and one with a body answers 400.
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            if (Request.HttpMethod != "GET" && Request.HttpMethod != "POST")
                Refuse(405, "Method not allowed: " + Request.HttpMethod);
            else if (Request.HttpMethod == "POST" && (Request.ContentLength == 0 || !IsContentType(Request.ContentType)))
                Request.ContentType = "application/octet-stream";
            else if (Request.HttpMethod == "POST" && Request.ContentType.Contains("json") && !IsJson(Request.InputStream))
                Refuse(400, "The request body is not JSON");
        }

        private void Refuse(int status, string message)
        {
            Response.StatusCode = status;
            Response.ContentType = "application/json";
            Response.Write(JsonConvert.SerializeObject(new ErrorDetail(ErrorCode.InvalidParameters, message)));
            CompleteRequest();
        }

        /// <summary>
        /// Reads the body with the JSON reader that WCF uses and rewinds it for WCF.
        /// </summary>
        private static bool IsJson(Stream body)
        {
            try
            {
                var reader = JsonReaderWriterFactory.CreateJsonReader(body, XmlDictionaryReaderQuotas.Max);
                while (reader.Read()) { }
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
            finally
            {
                body.Position = 0;
            }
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
