/*
 * Renders the admin landing page, which a successful admin sign-in redirects to.
 */
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models;
using System.Net.Mail;

namespace EAD_Project.Controllers
{
    public class AdminHomeController : Controller
    {
        public ActionResult AdminHome()
        {
            return View();
        }
    }
}
