/*
 * Serves five static product pages, each action rendering the view of the same name with no model
 * and no database access.
 */
using System.Web;
using System.Web.Mvc;

namespace ead_project.Controllers
{
    public class productController : Controller
    {
        // GET: product
        public ActionResult index()
        {
            return View();
        }
        public ActionResult product2()
        {
            return View();
        }
        public ActionResult productiil()
        {
            return View();
        }
        public ActionResult productinsha()
        {
            return View();
        }
        public ActionResult productpak()
        {
            return View();
        }
    }
}
