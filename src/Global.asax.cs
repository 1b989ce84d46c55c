/*
 * Registers one route at startup, so a bare path like "/" resolves to the Country controller's
 * Index action, with id optional.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace AddressBook_mvc3_jQuery
{
    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Country", action = "Index", id = UrlParameter.Optional });
        }
    }
}
