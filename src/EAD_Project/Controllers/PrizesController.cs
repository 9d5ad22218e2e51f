/*
 * Renders prize pages without passing any model data.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class PrizesController : Controller
    {
        // GET: Prizes
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult goToPrize()
        {
            // Renders the view named Prizes, not one matching this action's name.
            return View("Prizes");
        }
    }
}
