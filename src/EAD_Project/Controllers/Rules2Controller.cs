/*
 * Serves one page through an action rendering its same-named view, with no model.
 */
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class Rules2Controller : Controller
    {
        public ActionResult Rules2()
        {
            return View();
        }
    }
}
