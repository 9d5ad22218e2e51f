/*
 * Serves one page through a single action that renders the view named after it, with no model.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.UI;

namespace EAD_Project.Controllers
{
    public class Prizes2Controller : Controller
    {
        public ActionResult Prizes2()
        {
            return View();
        }
    }
}
