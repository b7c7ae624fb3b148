/*
 * Creates a unit of work and calls GetBoth(1) on its app_config repository, discarding the result.
 */
using System.Web;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;

namespace CityServer.DAL.Code
{
    public static class DALModule
    {
        public static void Register()
        {
            var unitOfWork = new UnitOfWork();
            unitOfWork.app_configRepository.GetBoth(1);
        }

    }
}
