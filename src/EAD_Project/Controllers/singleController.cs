/*
 * Serves nine static pages, index and single1 through single8. Each returns the view named after
 * its action, with no model. Nothing here reads the database or the session, so any visitor can
 * open these pages. A new page needs only a new action and a matching view.
 */
using System.Web;
using System.Web.Mvc;

namespace ead_project.Controllers
{
    public class singleController : Controller
    {
        // GET: single
        public ActionResult index()
        {
            return View();
        }
        public ActionResult single1()
        {
            return View();
        }
        public ActionResult single2()
        {
            return View();
        }
        public ActionResult single3()
        {
            return View();
        }
        public ActionResult single4()
        {
            return View();
        }
        public ActionResult single5()
        {
            return View();
        }
        public ActionResult single6()
        {
            return View();
        }
        public ActionResult single7()
        {
            return View();
        }
        public ActionResult single8()
        {
            return View();
        }
    }
}
