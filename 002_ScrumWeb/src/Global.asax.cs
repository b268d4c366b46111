using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Scrum.Web
{
    /// <summary>
    /// Aplicació web: registra les rutes i inicialitza el contenidor i els mapejos
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Sprint", action = "Index", id = UrlParameter.Optional });

            Bootstrapper.Initialise();
        }
    }
}
