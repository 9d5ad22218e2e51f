/*
 * Handles sign-up, login and logout, and keeps login state in session keys that the other
 * controllers read. login_confirm checks credentials through IUser, then stores status, userId,
 * verified, admin and type; logout clears all five. Sign-up writes the account through IUser, then
 * writes a companion users row with the phone number directly through Database1Entities.
 */
using System;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models;

namespace EAD_Project.Controllers
{
    public class UserController : Controller
    {
        private IUser user;

        public UserController(IUser u)
        {
            this.user = u;
        }

        public ActionResult Login()
        {
            if (Session["status"] == "login")
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                return View();
            }
        }

        public ActionResult Register()
        {
            if (Session["status"] == "login")
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                return View();
            }
        }

        


        [HttpPost]
        public ActionResult singUp(Table u)
        {
            u.Last_Visit = u.Date_of_Joining = DateTime.Today.ToString();
            u.Number_Of_Visits = 0;
            // The users row below needs u.Id, so signUp must save the account first; verified
            // starts at 0.
            user.signUp(u);
            using (var data = new Database1Entities())
            {
                data.users.Add(new Models.user { userId = u.Id, phone = Request["phone"], verified = 0 });
                data.SaveChanges();
            }
            return RedirectToAction("Login") ;
        }


        [HttpPost]
        public ActionResult login_confirm(Table u)
        {
            
            bool sign_in = user.login_confirm(u);
            if (sign_in == true)
            {
                int id = user.get_ID(u);
                Session["status"]= "login";
                Session["userId"] = id;
                var account = new Database1Entities().users.Find(id);
                // An account with no users row is treated as not verified (0).
                Session["verified"] = account == null ? 0 : account.verified;

                
                // One fixed email address marks the admin: admin gets "login" and type 1, and
                // everyone else gets null and type 0.
                if(u.Email_Address== "admin@portal.example")
                {
                    Session["admin"] = "login";
                    Session["type"] = 1;
                }
                else
                {
                    Session["admin"] = null;
                    Session["type"] = 0;
                }

                return RedirectToAction("Index", "Home");
            }
            else
            {
                return RedirectToAction("Login");
            }
            

        }

        /// <summary>
        /// Lets a page check credentials by GET without logging in; returns the same true or false
        /// as login_confirm.
        /// </summary>
        public JsonResult Check_SignIn(string uName, string paswd)
        {
            return Json(user.login_confirm(new Table { Email_Address = uName, Password = paswd }), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returns true when the email is already registered.
        /// </summary>
        public JsonResult check_uName(string name)
        {
            bool taken = user.check_uName(name);
            return Json(taken,JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Only these five keys are nulled; the session itself is not abandoned, so any other
        /// session values remain.
        /// </summary>
        public ActionResult logout()
        {
            Session["status"] = null;
            Session["userId"] = null;
            Session["admin"] = null;
            Session["type"] = null;
            Session["verified"] = null;
            return RedirectToAction("Index", "Home");
        }

        public ActionResult notVerified()
        {
            return View();
        }
    }
    
}
