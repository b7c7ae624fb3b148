/*
 * Holds a unit of work for derived classes: the parameterless constructor creates a new
 * UnitOfWork, and the other uses one supplied by the caller.
 */
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using System.Data.Entity;


namespace CityServer.DAL.Code
{
    public class DorlaTroLinkHelper
    {

        protected IUnitOfWork unitOfWork;

        public DorlaTroLinkHelper()
        {
            unitOfWork = new UnitOfWork();
        }

        public DorlaTroLinkHelper(IUnitOfWork _unitOfWork)
        {
            unitOfWork = _unitOfWork;
        }
    }
}
