/*
 * Response wrapping a list of cc_comment entities, which stays null unless assigned.
 */
using CityServer.DAL.Entity;
using System.Collections.Generic;

namespace CityServer.API.Services.Response
{
    public class GetHistoryRequestResponse
    {
        public List<cc_comment> Comments { get; set; }
	}
}
