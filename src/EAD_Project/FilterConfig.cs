/*
 * Registers HandleErrorAttribute for every action, so unhandled exceptions render the Error view
 * when custom errors are enabled.
 */
using System.Web;
using System.Web.Mvc;

namespace ead_project
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
