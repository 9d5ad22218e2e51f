/*
 * Runs the user and admin panels of an ad site from one shared Entity Framework context.
 * Session["type"] sends visitors to a panel: null goes to login, 1 goes to the admin panel, and 0
 * goes to the user panel. Users post, delete and mark their own ads as sold. Admins list and
 * verify users, delete any ad, and maintain states, cities, categories and subcategories, mostly
 * through AJAX posts that return small JSON success codes. Child rows (categorized rows, images,
 * cities, subcategories) are removed before their parent, and each delete is saved with a single
 * SaveChanges.
 */
using EAD_Project.BussinessObjects;
using EAD_Project.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class PanelController : Controller
    {
        /// <summary>
        /// One context per controller instance, shared by every action, so changes stay tracked
        /// until that action calls SaveChanges.
        /// </summary>
        Database1Entities db = new Database1Entities();


        //--------USER PANEL STARTS---------

        public ActionResult PostAd()
        {
            if (Session["type"] == null)
            {
                return RedirectToAction("Login", "User");
            }
            // The cast assumes login stored an int; any value other than 1 falls through to the
            // posting form.
            if ((int)Session["type"] == 1)
            {
                return RedirectToAction("AdminPanel", "Panel");
            }

            return View();
        }

        [HttpPost]
        public ActionResult PostAd(ad ad)
        {
            // A transaction groups the ad, its categorized row and its image rows, so a failure at
            // any step rolls back all of them.
            var transaction = db.Database.BeginTransaction();
            try
            {
                // Server-side values overwrite anything the form posted for date, owner and sold.
                ad.date = System.DateTime.Now;
                ad.userId = (int)Session["userId"];
                ad.sold = 0;
                db.ads.Add(ad);
                // Saved at once so the database-generated adId is available for the categorized
                // row and the image rows below.
                db.SaveChanges();

                categorizedAd catAd = new categorizedAd();
                // Category and city come from raw request fields, not the bound model; a missing
                // or non-numeric value throws and takes the catch path.
                catAd.subCategoryId = Convert.ToInt32(Request["category"]);
                catAd.cityId = Convert.ToInt32(Request["city"]);
                catAd.adId = ad.adId;
                db.categorizedAds.Add(catAd);
                db.SaveChanges();

                for (int i = 0; i < Request.Files.Count; i++)
                {
                    HttpPostedFileBase file = Request.Files[i];
                    string ext = System.IO.Path.GetExtension(file.FileName);
                    // A file whose extension is rejected aborts the whole post through the catch
                    // block.
                    if (!OrderController.IsImageExtension(ext))
                    {
                        throw new ArgumentException("Not a picture: " + file.FileName);
                    }
                    // The stored name is a 32-hex-digit GUID plus the original extension, e.g.
                    // "3f2a…9c.jpg", so uploads with the same file name do not collide.
                    string img = System.Guid.NewGuid().ToString("N") + ext;
                    file.SaveAs(Server.MapPath("~/Uploads/" + img));
                    image newImg = new image();
                    newImg.adId = ad.adId;
                    newImg.image1 = img;
                    db.images.Add(newImg);
                }
                db.SaveChanges();
                transaction.Commit();
            }
            catch(Exception ex)
            {
                ex.ToString();
                // Any exception, including a missing userId in session, sends the user back to the
                // form without committing.
                return RedirectToAction("PostAd");
            }
            finally
            {
                // Disposing a transaction that was never committed rolls it back.
                transaction.Dispose();
            }

            return RedirectToAction("UserPanel");
        }

        public ActionResult UserPanel()
        {
            if (Session["type"] == null)
            {
                return RedirectToAction("Login", "User");
            }

            if ((int)Session["type"] == 1)
            {
                return RedirectToAction("AdminPanel", "Panel");
            }

            // Assumes Session["verified"] is set whenever type is set; unverified users are sent
            // to a notice page.
            if ((int)Session["verified"] == 0)
            {
                return RedirectToAction("notVerified", "User");
            }
            ViewBag.isAdmin = Session["type"];
           
            ViewBag.AllAds = getUserAds();
            return View();
        }

        [HttpPost]
        public JsonResult deleteAd(string adId)
        {
            bool state = false;
            try
            {
                int id = int.Parse(adId);
                int userId = (int)Session["userId"];
                // Single matches on both id and owner, so a user cannot delete someone else's ad;
                // no match throws and the response is success false.
                ad ad = db.ads.Single(obj => obj.adId == id && obj.userId == userId);
                var cAd = db.categorizedAds.Where(obj => obj.adId == id);
                // First throws when the ad has no categorized row, which also ends in success
                // false.
                db.categorizedAds.Remove(cAd.First());
                var img = db.images.Where(obj => obj.adId == id);
                foreach (image i in img)
                {
                    db.images.Remove(i);
                }
                // Removed after its categorized and image rows so one SaveChanges deletes children
                // before the parent.
                db.ads.Remove(ad);
                db.SaveChanges();
                state = true;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            var rsp = new
            {
                success = state
            };

            return Json(rsp, JsonRequestBehavior.AllowGet);

        }

        [HttpPost]
        public JsonResult sold(string adId)
        {
            bool state = false;
            try
            {
                int id = int.Parse(adId);
                int userId = (int)Session["userId"];
                // The same owner check as deleteAd applies; only the sold flag changes.
                ad ad = db.ads.Single(obj => obj.adId == id && obj.userId == userId);
                ad.sold = 1;
                db.SaveChanges();
                state = true;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            var rsp = new
            {
                success = state
            };

            return Json(rsp, JsonRequestBehavior.AllowGet);
        }


        //--------USER PANEL ENDS---------

        //--------ADMIN PANEL STARTS---------


        public ActionResult AdminPanel()
        {
            if (Session["type"] == null)
            {
                return RedirectToAction("Login", "User");
            }

            if ((int)Session["type"] == 0)
            {
                return RedirectToAction("UserPanel", "Panel");
            }

            ViewBag.isAdmin = Session["type"];
            // The -1 passed to getAds is also put into ViewBag.AdId for the view.
            ViewBag.Ads = getAds(-1);
            ViewBag.AdId = "-1";
            return View();
        }

        [HttpPost]
        [AdminOnly]
        public ActionResult UsersData(string option)
        {
            // Parsed outside the try, so a non-numeric option is not caught here.
            int opt = int.Parse(option);
            ViewBag.users = null;
            try
            {
                // Option 0 lists all users, 1 only verified users, and any other number only
                // unverified users.
                if (opt == 0)
                {
                    ViewBag.users = db.users.ToList();
                }
                else if (opt == 1)
                {
                    var vusers = db.users.Where(obj => obj.verified == 1);
                    ViewBag.users = vusers.ToList();
                }
                else
                {
                    var nVusers = db.users.Where(obj => obj.verified == 0);
                    ViewBag.users = nVusers.ToList();
                }
            }
            catch (Exception e)
            {
                // On failure ViewBag.users stays null for the partial view.
                e.ToString();
            }
            return PartialView();


        }

        [HttpPost]
        [AdminOnly]
        public void verifyUser(string userId)
        {
            try
            {
                int id = int.Parse(userId);
                user usr = db.users.Find(id);
                // Toggles verification: 0 becomes 1, and any other value becomes 0. An unknown id
                // gives null from Find, and the exception is caught.
                if (usr.verified == 0)
                {
                    usr.verified = 1;
                }
                else
                {
                    usr.verified = 0;
                }
                db.SaveChanges();
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

       

        [HttpPost]
        public JsonResult viewAd(string id)
        {
            ViewBag.AdId = id;
            // Loads the ad through getAds and uses its first match; an unknown id makes First
            // throw.
            userAd ad = getAds(int.Parse(id)).First();
            List<string> img = new List<string>();
            foreach(image i in ad.Images)
            {
                img.Add(i.image1);
            }
            var rsp = new
            {
                title = ad.Ad.title,
                description = ad.Ad.description,
                images = img,
                date = ad.Ad.date,
                state = ad.State,
                city = ad.City,
                price = ad.Ad.price,
                phone = ad.User.phone
            };

            return Json(rsp, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [AdminOnly]
        public void delete(string adId)
        {
            try
            {
                int id = int.Parse(adId);
                // Unlike deleteAd, there is no owner check here because the action is admin-only.
                ad ad = db.ads.Find(id);
                var cAd = db.categorizedAds.Where(obj => obj.adId == id);
                db.categorizedAds.Remove(cAd.First());
                var img = db.images.Where(obj => obj.adId == id);
                foreach (image i in img)
                {
                    db.images.Remove(i);
                }
                db.ads.Remove(ad);
                db.SaveChanges();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

        }

        [HttpPost]
        [AdminOnly]
        public JsonResult addState(string state)
        {
            int res = 0;
            // The match ignores case, so "Punjab" and "punjab" count as the same state.
            var states = db.states.Where(obj => obj.stateName.ToLower() == state.ToLower());
            if (states.Count() > 0)
            {
                // 1 reports a duplicate and 0 reports that the state was added.
                res = 1;
            }
            else {
                Models.state st = new Models.state();
                st.stateName = state;
                db.states.Add(st);
                db.SaveChanges();
            }
            var rsp = new
            {
                success = res
            };

            return Json(rsp, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult addCity()
        {
            return PartialView();
        }

        [HttpPost]
        public ActionResult stateCity()
        {
            return PartialView();
        }

        [HttpPost]
        [AdminOnly]
        public JsonResult addNewCity(string stateId, string city)
        {
            int res = 0;
            int id = int.Parse(stateId);
            // Duplicates are checked only within the given state, so the same city name can exist
            // under two states.
            var cities = db.cities.Where(obj => obj.cityName.ToLower() == city.ToLower() && obj.stateId == id);
            if (cities.Count() > 0)
            {
                res = 1;
            }
            else
            {
                Models.city c = new Models.city();
                c.cityName = city;
                c.stateId = int.Parse(stateId);
                db.cities.Add(c);
                db.SaveChanges();
            }
            var rsp = new
            {
                success = res
            };

            return Json(rsp, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [AdminOnly]
        public void deleteStateCity(string stateId, string cityId)
        {
            int stId = int.Parse(stateId);
            int ctId = int.Parse(cityId);

            // A negative cityId means delete the whole state with all its cities; otherwise only
            // that city is removed.
            if (ctId < 0)
            {
                var cities = db.cities.Where(obj => obj.stateId == stId);
                foreach (city c in cities)
                {
                    db.cities.Remove(c);
                }
                // Cities are queued for removal first so the state is deleted after its cities in
                // the same save.
                db.states.Remove(db.states.Find(stId));
            }
            else
            {
                db.cities.Remove(db.cities.Find(ctId));
            }
            db.SaveChanges();

        }

        [HttpPost]
        public ActionResult categorySubcategory()
        {
            return PartialView();
        }

        [HttpPost]
        public ActionResult addSubCategory()
        {
            return PartialView();
        }

        [HttpPost]
        [AdminOnly]
        public JsonResult addNewSubCategory(string categId, string subCateg)
        {
            int res = 0;
            int id = int.Parse(categId);
            // As with cities, a subcategory name must be unique only within its category, ignoring
            // case.
            var subCategs = db.subCategories.Where(obj => obj.subCategoryName.ToLower() == subCateg.ToLower() && obj.categoryId == id);
            if (subCategs.Count() > 0)
            {
                res = 1;
            }
            else
            {
                subCategory sc = new subCategory();
                sc.subCategoryName = subCateg;
                sc.categoryId = id;
                db.subCategories.Add(sc);
                db.SaveChanges();
            }
            var rsp = new
            {
                success = res
            };

            return Json(rsp, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [AdminOnly]
        public JsonResult addCategory()
        {
            int res = 0;
            string categ = Request["category"];
            // The name comes from the raw form field because the request is a multipart upload
            // carrying the category image.
            var categs = db.categories.Where(obj => obj.categoryName.ToLower() == categ.ToLower());
            if (categs.Count() > 0)
            {
                res = 1;
            }
            else
            {
                category c = new category();
                c.categoryName = categ;

                // A file is expected only when the name is new; a duplicate returns 1 without
                // touching Request.Files.
                HttpPostedFileBase file = Request.Files[0];
                string ext = System.IO.Path.GetExtension(file.FileName);
                if (!OrderController.IsImageExtension(ext))
                {
                    // 2 means the uploaded file is not an image; nothing is saved.
                    return Json(new { success = 2 }, JsonRequestBehavior.AllowGet);
                }
                // The file name is built from the current time, its milliseconds and the original
                // extension.
                string img = System.DateTime.Now.ToString("yyyymmddMMss") + System.DateTime.Now.Millisecond +
                    ext;
                file.SaveAs(Server.MapPath("~/Uploads/" + img));
                c.categoryImage = img;
                
                db.categories.Add(c);
                db.SaveChanges();
            }
            var rsp = new
            {
                success = res
            };

            return Json(rsp, JsonRequestBehavior.AllowGet);
        }


        [HttpPost]
        [AdminOnly]
        public void deleteCategorySubCategory(string categoryId, string subCategoryId)
        {
            int catId = int.Parse(categoryId);
            int subCatId = int.Parse(subCategoryId);

            // A negative subCategoryId deletes the category and all its subcategories; otherwise
            // only the one subcategory.
            if (subCatId < 0)
            {
                var subCategs = db.subCategories.Where(obj => obj.categoryId == catId);
                foreach (subCategory sc in subCategs)
                {
                    db.subCategories.Remove(sc);
                }
                db.categories.Remove(db.categories.Find(catId));
            }
            else
            {
                db.subCategories.Remove(db.subCategories.Find(subCatId));
            }
            db.SaveChanges();

        }

        [HttpPost]
        public JsonResult getEditAd(string adId)
        {
            int id = int.Parse(adId);
            // The ad's current subcategory id, city id and price are read from the categorized row
            // and the ad row for the edit form.
            var ad = getAds(id);
            string subCateg = ad.First().SubCateg;
            string city = ad.First().City;
            categorizedAd catAd = db.categorizedAds.Where(obj => obj.adId == id).First();
            int subCategoryId = catAd.subCategoryId;
            int cityId = catAd.cityId;
            double price = db.ads.Find(id).price;
            var rsp = new
            {
                
                price = price,
                subCategoryId = subCategoryId,
                cityId = cityId
            };

            return Json(rsp, JsonRequestBehavior.AllowGet);
        }


        /// <summary>Lets only the admin (Session["type"] 1) run the action.</summary>
        private class AdminOnlyAttribute : AuthorizeAttribute
        {
            /// <summary>
            /// "as int?" yields null when the key is missing or not an int, so the check fails and
            /// AuthorizeAttribute returns an unauthorized result instead of running the action.
            /// </summary>
            protected override bool AuthorizeCore(HttpContextBase httpContext)
            {
                return httpContext.Session["type"] as int? == 1;
            }
        }

        //--------ADMIN PANEL ENDS---------

    }
}
