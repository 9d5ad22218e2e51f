/*
 * Renders rules pages without passing any model data.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class RulesController : Controller
    {
        // GET: Rules
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult goToRules()
        {
            // Renders the view named Rules, not one matching this action's name.
            return View("Rules");
        }
    }
}
