/*
 * Public side of the site. It renders static pages, signs in admins, registers customers and
 * stores contact messages through pipeEntities12. signin writes the session keys that
 * AdminController checks before its data-changing actions.
 */
using ead_project.Models;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace ead_project.Controllers
{
    public class homeController : Controller
    {
        private pipeEntities12 db = new pipeEntities12();
        
        public ActionResult index()
        {
            return View();
        }
        public ActionResult Home()
        {
            return View();
        }

        public ActionResult blog()
        {
            return View();
        }

        public ActionResult blog_single()
        {
            return View();
        }

        public ActionResult checkout()
        {
            return View();
        }

        public ActionResult contact()
        {
            return View(db.contacts.ToList());
        }
        
        public ActionResult signin()
        {
            var username = Request["username"];
            var password = Request["password"];
            // Only a row whose username, password and role all match is accepted, and the role
            // must be exactly "admin".
            var admin = db.users.FirstOrDefault(x => x.username == username && x.password == password && x.role == "admin");
            if (admin != null)
            {
                Session["username"] = admin.username;
                // The id is stored as a string; the admin checks only test that it is non-null.
                Session["user_id"] = admin.user_id.ToString();
                return RedirectToAction("../admin/index");
            }
            // Any failed match returns to the login page with no message.
            return RedirectToAction("login");
        }

        public ActionResult addUser()
        {
            var name = Request["name"];
            var password = Request["password"];
            var address = Request["address"];
            var email = Request["email"];
            var username = Request["username"];

            user user = new user
            {
                name = name,
                password = password,
                address = address,
                email = email,
                role = "customer",
                username = username,
            };

            db.users.Add(user);
            db.SaveChanges();
            // The context is disposed after the save because this action makes no further use of
            // it.
            db.Dispose();
            return RedirectToAction("login");
        }
        
        public ActionResult login()
        {
            return View();
        }

        public ActionResult register()
        {
            return View();
        }

        public ActionResult SaveContacter()
        {
            var name = Request["name"];
            var email = Request["email"];
            var subject = Request["subject"];
            var message = Request["message"];

            contact contact = new contact
            {
                user_id = 1,
                name = name,
                email = email,
                subject = subject,
                message = message,
            };

            db.contacts.Add(contact);
            db.SaveChanges();
            return RedirectToAction("contact", "Home");
        }
    }
}
