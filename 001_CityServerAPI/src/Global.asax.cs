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
    }
}
