/*
 * At start-up, configures Web API, then the global MVC filters, then the MVC routes, so any Web
 * API routes come before the Default route.
 */
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace EAD_Project
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
            ead_project.FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
