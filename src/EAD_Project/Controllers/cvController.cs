/*
 * Serves two static pages, each rendering its view with no model.
 */
using System.Web;
using System.Web.Mvc;

namespace ead_project.Controllers
{
    public class cvController : Controller
    {
        // GET: cv
        public ActionResult index()
        {
            return View();
        }
        public ActionResult p()
        {
            return View();
        }
    }
}
