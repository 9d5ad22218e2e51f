/*
 * Admin side of the pipe shop. It lists products, adds products with an uploaded image, edits and
 * deletes products, and lists and deletes contact entries, all through one pipeEntities12 context
 * per controller. Actions that change data carry ShopAdminOnly, and Add and Update make the same
 * session check inline. Both checks need the user_id and username session keys, which
 * homeController.signin sets only for a user whose role is "admin". The admin* actions do no work
 * of their own and only redirect to another action of this controller.
 */
using ead_project.Models;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class AdminController : Controller
    {
        /// <summary>
        /// Every action reads and saves through this single context, so each SaveChanges writes
        /// what that action added, removed or modified on it.
        /// </summary>
        private pipeEntities12 db = new pipeEntities12();

        // GET: admin
        public ActionResult index()
        {
            return View(db.products.ToList());
        }

        public ActionResult Add()
        {
            // Both keys must be present, the same rule ShopAdminOnly applies.
            if (Session["user_id"] != null && Session["username"] != null)
            {
                return View();
            }
            return RedirectToAction("../home/login");
        }

        public ActionResult AdminPartialHeader()
        {
            return PartialView();
        }

        public ActionResult PartialPage()
        {
            return View();
        }

        public ActionResult Main()
        {
            return View(db.products.ToList());
        }

        public ActionResult adminlogin()
        {
            return View();
        }

        public ActionResult search()
        {
            return View(db.products.ToList());
        }

        /// <summary>
        /// This and the next three actions only redirect by action name within this controller.
        /// </summary>
        public ActionResult adminadd()
        {
            return RedirectToAction("add");
        }

        public ActionResult admindel()
        {
            return RedirectToAction("Delete");
        }

        public ActionResult adminupdate()
        {
            return RedirectToAction("update");
        }

        public ActionResult adminview()
        {
            return RedirectToAction("search");
        }

        [ShopAdminOnly]
        [HttpPost]
        public ActionResult SaveProductAdmin(HttpPostedFileBase file)
        {
            string pname = Request["pname"];
            string cname = Request["cname"];
            string total_amount = Request["total_amount"];
            string pricePerPc = Request["pricePerPc"];
            string length_foot = Request["length_foot"];
            string stock = Request["stock"];
            string diameter = Request["diameter"];
            string shape = Request["shape"];
            // GetExtension keeps the leading dot, so "pipe.png" gives ".png", and
            // OrderController.IsImageExtension decides whether it is accepted.
            string ext = System.IO.Path.GetExtension(file.FileName);
            if (!OrderController.IsImageExtension(ext))
            {
                // A rejected extension renders the Add view again without saving a file or a row.
                return View("Add");
            }
            // The "N" format gives 32 hex digits with no hyphens, so every upload gets a fresh
            // name on disk and the client's own file name is never used there.
            string fileName = System.Guid.NewGuid().ToString("N") + ext;
            var path = Server.MapPath("~/pimg/" + fileName);
            file.SaveAs(path);
            // Form values are stored exactly as posted, as strings, and images keeps only the
            // generated file name, not the ~/pimg path.
            product product = new product
            {
                user_id = 1,
                cname = cname,
                pname = pname,
                diameter = diameter,
                length_foot = length_foot,
                pricePerPc = pricePerPc,
                stock = stock,
                total_amount = total_amount,
                shape = shape,
                images = fileName
            };

            db.products.Add(product);
            db.SaveChanges();
            return RedirectToAction("Main", "admin");
        }

        [ShopAdminOnly]
        public ActionResult ViewMembers()
        {
            // The members page shows the rows of the contacts table.
            return View(db.contacts.ToList());
        }

        [ShopAdminOnly]
        public ActionResult Delete1(int id)
        {
            // First throws when no contact has this user_id. Since SaveContacter gives every
            // contact user_id 1, an id of 1 removes only the first matching row.
            contact contact = db.contacts.First(x => x.user_id == id);
            db.contacts.Remove(contact);
            db.SaveChanges();
            return RedirectToAction("ViewMembers");
        }

        public ActionResult Update(int id)
        {
            if (Session["user_id"] != null && Session["username"] != null)
            {
                // First throws when no product has this pId.
                product product = db.products.First(s => s.pId == id);
                
                return View(product);
            }
            return RedirectToAction("../home/login");
        }

        [ShopAdminOnly]
        public ActionResult EditOK(int id)
        {
            product pro = db.products.First(s => s.pId == id);
            // The loaded entity is tracked, so these assignments are what SaveChanges writes; a
            // form field that is missing sets its column to null, while images and user_id are
            // left unchanged.
            pro.pname = Request["pname"];
            pro.cname = Request["cname"];
            pro.shape = Request["shape"];
            pro.stock = Request["stock"];
            pro.pricePerPc = Request["pricePerPc"];
            pro.length_foot = Request["length_foot"];
            pro.total_amount = Request["total_amount"];
            pro.diameter = Request["diameter"];
            
            db.SaveChanges();
            return RedirectToAction("Main");
        }

        [ShopAdminOnly]
        public ActionResult Delete(int id)
        {
            // First throws when the id matches no product, and in that case nothing is removed.
            product product = db.products.First(x => x.pId == id);
            db.products.Remove(product);
            db.SaveChanges();
            return RedirectToAction("Main");
        }

        /// <summary>Sends a visitor without the shop's admin login to home/login.</summary>
        private class ShopAdminOnlyAttribute : ActionFilterAttribute
        {
            /// <summary>
            /// Runs before the action; setting Result stops the action from running and sends the
            /// app-relative redirect instead.
            /// </summary>
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                var session = filterContext.HttpContext.Session;
                if (session["user_id"] == null || session["username"] == null)
                {
                    filterContext.Result = new RedirectResult("~/home/login");
                }
            }
        }
    }
}
