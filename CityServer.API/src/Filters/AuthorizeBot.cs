/*
 * MVC action filter that lets a request through only when its "Token" header equals the sid of
 * some user. Otherwise it replaces the action result with a 400 JSON error, so the action does not
 * run.
 */
using CityServer.API.Core;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using Newtonsoft.Json;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Mvc;

namespace CityServer.API.Filters
{
    public class AuthorizeBot : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var token = filterContext.RequestContext.HttpContext.Request.Headers["Token"];

            var uow = new UnitOfWork();
            // A missing or empty header skips the query and counts as no user. Each check opens a
            // fresh UnitOfWork.
            var user = string.IsNullOrEmpty(token)
                ? null
                : uow.usersRepository.AsQueryable()
                    .FirstOrDefault(i => i.sid == token);

            if (user == null)
            {
                filterContext.HttpContext.Response.StatusCode = 400;

                filterContext.HttpContext.Response.ContentType = "application/json";
                string json = JsonConvert.SerializeObject(new BotBaseErrorDetail()
                {
                    Status = "fail",
                    Code = (int)ErrorCode.TokenExpired,
                    Message = "Token expired",
                });

                // Setting Result short-circuits the action. The body carries status "fail", the
                // numeric TokenExpired code and a fixed message.
                filterContext.Result = FileStreamResult(json.ToStream());
            }
        }

        private ActionResult FileStreamResult(System.IO.Stream response)
        {
            return new System.Web.Mvc.FileStreamResult(response, "application/json");
        }

        /// <summary>
        /// Nothing is done after the action runs.
        /// </summary>
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }
    }
}
