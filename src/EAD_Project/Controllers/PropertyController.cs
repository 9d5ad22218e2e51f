/*
 * Handles listing, viewing, adding, editing, removing and searching property listings, and passes
 * storage to the injected IProperty and IPicturePath repositories. Most actions first check
 * Session["status"], which UserController.login_confirm sets, and send visitors without it to
 * User/Login; SearchProperty and SearchResult skip that check. Adding a property saves the
 * Property row first and uses the returned Id to store four uploaded picture paths. SearchResult
 * flattens properties into MyOwn objects so they can be returned as JSON.
 */
using EAD_Project.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models.ViewModel;
using System.Data.Entity;

namespace EAD_Project.Controllers
{
    public class PropertyController : Controller
    {
        private IProperty prop;
        private IPicturePath pic;

        /// <summary>
        /// Both repositories arrive through constructor injection from the bindings in
        /// NinjectWebCommon.RegisterServices.
        /// </summary>
        public PropertyController(IProperty p, IPicturePath pp)
        {
            this.prop = p;
            this.pic = pp;
        }

        public ActionResult MyProperties()
        {
            if (Session["status"] == "login")
            {
                List<Property> p = prop.getProperties();
                return View(p);
            }
            else
            {
                return RedirectToAction("Login", "User");
            }
        }

        public ActionResult PropertyDetail(int id)
        {
            if(Session["status"]=="login")
            {
                Property p = prop.getProperty(id);
                return View(p);
            }
            else
            {
                return RedirectToAction("Login", "User");
            }
        }

        public ActionResult Properties()
        {
            if (Session["status"] == "login")
            {
                List<Property> p = prop.getProperties();
                return View(p);
            }
            else
            {
                return RedirectToAction("Login", "User");
            }
        }

        public ActionResult addProperty()
        {
            if (Session["status"] == "login")
            {
                return View();
            }
            else
            {
                return RedirectToAction("Login", "User");
            }
        }

        /// <summary>
        /// Requires a login and four image uploads named pic1 to pic4; if any is missing or fails
        /// OrderController.IsImageExtension, the addProperty view is shown again and nothing is
        /// saved.
        /// </summary>
        [HttpPost]
        public ActionResult AddingProperty(Property p)
        {

            if (Session["status"] != "login")
            {
                return RedirectToAction("Login", "User");
            }
            string[] pictures = { "pic1", "pic2", "pic3", "pic4" };
            foreach (string name in pictures)
            {
                if (Request.Files[name] == null || !OrderController.IsImageExtension(Path.GetExtension(Request.Files[name].FileName)))
                {
                    return View("addProperty");
                }
            }
            // Stored as text in the current culture's date format, with the time part at midnight.
            p.Date_Created = DateTime.Today.ToString();
            
            // The posted type name is matched by substring in this order, so "Single House" gives
            // 2, "Family House" gives 1, and anything else, such as "Flat", gives 3.
            string type_name = Request["Property_Type"];
            if (type_name.Contains("Family House"))
            {
                p.Property_Type = 1;
            }
            else if (type_name.Contains("Single House"))
            {
                p.Property_Type = 2;
            }
            else
            {
                p.Property_Type = 3;
            }

            // Empty strings replace unset text fields before the row is saved.
            if (p.Address == null) { p.Address = ""; }
            if (p.Air_Conditioning == null) { p.Air_Conditioning = ""; }
            if (p.Balcony == null) { p.Balcony = ""; }
            if(p.Bathrooms==null) { p.Bathrooms = ""; }
            if(p.Bedrooms==null) { p.Bedrooms = ""; }
            if(p.Cable_TV==null) { p.Cable_TV = ""; }
            if(p.Garage==null) { p.Garage = ""; }
            if(p.Garden==null) { p.Garden = ""; }
            if(p.Heating==null) { p.Heating = ""; }
            if(p.Internet==null) { p.Internet = ""; }
            if (p.Pool == null) { p.Pool = ""; }

            // The new property's Id becomes the foreign key of every picture row below.
            int p_ID = prop.addProperty(p);
            // One PicturePath object is reused; its Path is replaced before each addPath call, and
            // each call opens its own context.
            PicturePath picturePath = new PicturePath();
            picturePath.P_ID = p_ID;
            foreach (string name in pictures)
            {
                HttpPostedFileBase picture = Request.Files[name];
                // A random GUID file name keeps uploads from overwriting each other; the stored
                // Path is the full server path from MapPath, not the virtual one.
                string path = Server.MapPath("~/PropertyImages/" + Guid.NewGuid().ToString("N") + Path.GetExtension(picture.FileName));
                picture.SaveAs(path);
                picturePath.Path = path;
                pic.addPath(picturePath);
            }

            return RedirectToAction("addProperty");
        }
        
        public ActionResult removeProperty(int id)
        {
            if (Session["status"] == "login")
            {
                prop.removeProperty(id);
                return RedirectToAction("MyProperties");
            }
            else
            {
                return RedirectToAction("Login", "User");
            }
        }

        public ActionResult SearchProperty()
        {
            return View();
        }

        /// <summary>
        /// Returns the properties whose Property_Type equals id as JSON; GET is allowed and no
        /// login is required.
        /// </summary>
        public JsonResult SearchResult(int  id)
        {
            List<Property> propSearched=prop.SearchResult(id);

            List<MyOwn> listMy = new List<MyOwn>();

            foreach (var item in propSearched)
            {
                MyOwn my = new MyOwn();
                my.Address = item.Address;
                my.Air_Conditioning = item.Air_Conditioning;
                my.Area = item.Area;
                my.Balcony = item.Balcony;
                my.Bathrooms = item.Bathrooms;
                my.Bedrooms = item.Bedrooms;
                my.Cable_TV = item.Cable_TV;
                my.City = item.City;
                my.Date_Created = item.Date_Created;
                my.Garage = item.Garage;
                my.Garden = item.Garden;
                my.Heating = item.Heating;
                my.Id = item.Id;
                my.Internet = item.Internet;
                my.Pool = item.Pool;
                my.Price = item.Price;
                my.Type = item.Type.Id;
                my.p_type = item.Type.Name;
                // Only the first picture path is taken; a property without pictures leaves picPat
                // null.
                foreach(var it in item.PicturePaths)
                {
                    my.picPat = it.Path;
                    break;
                }
                
                listMy.Add(my);
            }

            return Json(listMy, JsonRequestBehavior.AllowGet);

        }

        public ActionResult EditProperty(int id)
        {
            if (Session["status"] == "login")
            {
                Property p = prop.getProperty(id);
                return View(p);
            }
            else
            {
                return RedirectToAction("Login", "User");
            }
        }


        /// <summary>
        /// The route id overwrites any Id bound from the form, so the repository updates the row
        /// named in the URL.
        /// </summary>
        public ActionResult editingProperty(int id, Property p)
        {
            if (Session["status"] == "login")
            {
                p.Id = id;
                prop.editingProperty(p);
                return RedirectToAction("MyProperties");
            }
            else
            {
                return RedirectToAction("Login", "User");
            }
        }
    }
}
