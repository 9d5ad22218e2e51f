/*
 * Handles customer registration, username checks and sign-in. Save adds a new customer through the
 * injected ICustomer. CheckUserName queries the database directly and returns a JSON true or
 * false. Verify and Logout set or clear the "cust" session entry, and OrderController checks that
 * entry before it shows the order form.
 */
using EAD_Project.Models;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class CustomerController : Controller
    {
        private ICustomer cust;
        /// <summary>
        /// The repository is supplied from outside. Every data action except CheckUserName goes
        /// through it.
        /// </summary>
        public CustomerController(ICustomer c) {
            cust = c;
        }
        public ActionResult Register()
        {
            return View();
        }
        public JsonResult CheckUserName()
        {
            string userName = Request["UName"];

            Database1Entities d = new Database1Entities();
            bool taken = false;

            // Counts exact username matches. Any count above zero means the name is taken: one
            // existing "ann" row makes the method return true.
            int NumberOfUsername = d.Customer.Where(x => x.Uname.Equals(userName)).Count();
            if (NumberOfUsername > 0)
            {
                taken = true;
            }
            // AllowGet lets GET requests receive the bool. Json refuses GET by default.
            return Json(taken, JsonRequestBehavior.AllowGet);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Save(Customer c)
        {
            // An invalid model re-renders Register with its errors, and nothing is saved.
            if (ModelState.IsValid)
            {                
                cust.save(c);
                return RedirectToAction("Index", "Home");
            }
            return View("Register");
            
        }
        public ActionResult Login()
        {
            return View();
        }
        [HttpPost]
        public ActionResult Logout(Customer c)
        {
            cust.Logout(c);
           // The repository clears the stored flag first, then the session entry is dropped.
           Session["cust"] = null;
            return RedirectToAction("Index", "Home");
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Verify(Customer c)
        {
            if (cust.Verify(c))
            {
                // Only the username is kept, and only after a successful verify. Order() tests
                // this entry.
                Session["cust"] = c.Uname;
                return RedirectToAction("Index", "Home");
            }
            // A failed attempt also clears any earlier sign-in.
            Session["cust"] = null;
            return View("Login");
        }
    }
}
