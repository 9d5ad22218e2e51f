/*
 * Serves the admin explore page by returning its default view.
 */
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class AdminController : Controller
    {
        // GET: Admin
        public ActionResult explore()
        {
            return View();
        }
    }
}
