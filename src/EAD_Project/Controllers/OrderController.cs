/*
 * Lets a signed-in customer place an order with an optional picture. Order shows the form only
 * when the "cust" session entry set by CustomerController.Verify exists. Place validates the
 * posted Order, stores any upload under ~/Images with a random name, marks the order unseen and
 * saves it. IsImageExtension judges an extension by asking the installed image decoders.
 */
using EAD_Project.Models;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public class OrderController : Controller
    {

        // GET: Order
        public ActionResult Order()
        {
            if (Session["cust"] != null)
            {
                return View();
            }
            else
            {
                return RedirectToAction("Login", "Customer");
            }
            
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Place(Order o)
        {
            if (ModelState.IsValid)
            {
                Database1Entities d = new Database1Entities();
                // Only the first uploaded file is considered.
                HttpPostedFileBase f=Request.Files[0];
                if (f != null && !string.IsNullOrEmpty(f.FileName))
                {
                    string extension = Path.GetExtension(f.FileName);
                    if (!IsImageExtension(extension))
                    {
                        // A rejected extension returns the form with an error on Image, and the
                        // order is not saved.
                        ModelState.AddModelError("Image", "Image must be a picture file");
                        return View("Order");
                    }
                    // The "N" format gives 32 hex digits without hyphens. For example, an upload
                    // "cat.JPG" is stored under those digits plus ".jpg".
                    string fileName = Guid.NewGuid().ToString("N") + extension.ToLowerInvariant();
                f.SaveAs(Server.MapPath("~/Images/" + fileName));
                    // The app-relative path is stored, not the physical path used for saving.
                    o.Image = @"~/Images/" + fileName;
                }
                // AdminRepository.ViewOrder lists orders whose Seen is 0, so new orders show up
                // there.
                o.Seen = 0;
                d.Order.Add(o);
                d.SaveChanges();
                return RedirectToAction("Index", "Home");
            }
            return View("Order");
        }

        internal static bool IsImageExtension(string extension)
        {
            // A file with no extension is never treated as an image.
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }
            // Path.GetExtension includes the dot, so ".png" becomes "*.PNG". Decoders list entries
            // like "*.BMP;*.DIB", which are upper-cased and split on ';' before comparing.
            string pattern = "*" + extension.ToUpperInvariant();
            return ImageCodecInfo.GetImageDecoders()
                .Any(c => c.FilenameExtension != null
                    && c.FilenameExtension.ToUpperInvariant().Split(';').Contains(pattern));
        }
    }
}
