/*
 * Reads application settings from the app_config table, where the active record is the valid row
 * with the highest id. getappconfig returns that record whole, while getsalt and getname return
 * single fields and fall back to an empty string when no valid row exists. initcclists is a static
 * entry point that builds a Contact_centerHelper and calls its InitList.
 */
using CityServer.DAL.Contracts;
using CityServer.DAL.Entity;
using CityServer.DAL.Core;
using System.Data;
using System.Linq;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Web.Hosting;

namespace CityServer.DAL.Code
{
    public class AppConfigHelper
    {
        protected IUnitOfWork unitOfWork;

        public AppConfigHelper()
        {
            unitOfWork = new UnitOfWork();
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public AppConfigHelper(IUnitOfWork _unitOfWork)
        {
            unitOfWork = _unitOfWork;
        }

        public app_config getappconfig()
        {
            // Null when no valid row exists.
            app_config _app_config = ((UnitOfWork)unitOfWork).app_configRepository.AsQueryable().Where(x => x.valid == true).OrderByDescending(x => x.id).FirstOrDefault();
            return _app_config;
        }
        public void getemailsettings()
        {
            app_config _app_config_values = ((UnitOfWork)unitOfWork).app_configRepository.AsQueryable().Where(x => x.valid == true).OrderByDescending(x => x.id).FirstOrDefault();
            if (_app_config_values != null)
            {
            }
        }
        public static void initcclists()
        {
            Contact_centerHelper cconfig = new Contact_centerHelper();
            cconfig.InitList();
        }

        public string getsalt()
        {
            string salt = "";

            app_config item = ((UnitOfWork)unitOfWork).app_configRepository.AsQueryable().Where(x => x.valid == true).OrderByDescending(x => x.id).FirstOrDefault();
            if (item != null)
            {
                salt = item.salt;
            }
            return salt;
        }
        public string getname(string lang="ua")
        {
            string name = "";

            app_config item = ((UnitOfWork)unitOfWork).app_configRepository.AsQueryable().Where(x => x.valid == true).OrderByDescending(x => x.id).FirstOrDefault();
            if (item != null)
            {
                name = item.name_ukr;
                // Only the exact value "ua" selects the Ukrainian name; any other lang, such as
                // "UA" or "en", selects name.
                if (lang != "ua")  name = item.name;
            }
            return name;
        }
    }
}
