/*
 * Implements IProperty with Entity Framework, opening a new Database1Entities context for each
 * call. Reads include PicturePaths, loaded before the context is disposed, so callers can read the
 * pictures afterwards; SearchResult also includes Type for the JSON mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.Entity;
using System.Data.Entity.Migrations;

namespace EAD_Project.Models
{
    public interface IProperty
    {
        int addProperty(Property p);
        List<Property> getProperties();
        Property getProperty(int id);
        void removeProperty(int id);
        List<Property> SearchResult(int PropertyTypeID);
        void editingProperty(Property p);
    }
    public class PropertyRepository:IProperty
    {
        
        

        /// <summary>
        /// Returns the Id of the last row enumerated from the whole Properties table after saving,
        /// which PropertyController uses as the pictures' foreign key.
        /// </summary>
        public int addProperty(Property p)
        {
            int ID = 0;
            using(var data = new Database1Entities())
            {
                data.Properties.Add(p);
                data.SaveChanges();

                List<Property> l = data.Properties.ToList();
                foreach(var it in l)
                {
                    ID = it.Id;
                }
                
            }
            return ID;
        }

        public List<Property> getProperties()
        {

            using (var data = new Database1Entities())
            {
                List<Property> l = data.Properties.Include("PicturePaths").ToList();
                return l;
            }
            
        }

        public Property getProperty(int id)
        {
            Property p;
            using (var data = new Database1Entities())
            {
                 // First throws InvalidOperationException when no property has this id; the same
                 // holds in removeProperty and editingProperty.
                 p = data.Properties.Include("PicturePaths").First(x => x.Id == id);
            }
            return p;
        }

        public void removeProperty(int id)
        {
            using (var data = new Database1Entities())
            {
                // Picture paths are loaded with the property before Remove, so they are tracked in
                // the context along with it.
                var p = data.Properties.Include("PicturePaths").First(x => x.Id == id);
                data.Properties.Remove(p);
                data.SaveChanges();
            }
        }
        
        public List<Property> SearchResult(int PropertyTypeID)
        {
            using(var data= new Database1Entities())
            {
                // Matches on the numeric type code set by AddingProperty, for example 2 for Single
                // House.
                List<Property> prop = data.Properties.Include("PicturePaths").Include("Type").Where(x => x.Property_Type == PropertyTypeID).ToList();
                return prop;

            }
        }

        /// <summary>
        /// Copies the editable fields onto the tracked row so SaveChanges writes only the changed
        /// values; Date_Created and picture paths are left as stored.
        /// </summary>
        public void editingProperty(Property p)
        {
            using (var data = new Database1Entities())
            {
                var p2 = data.Properties.First(x => x.Id == p.Id);
                p2.Address = p.Address;
                p2.Air_Conditioning = p.Air_Conditioning;
                p2.Area = p.Area;
                p2.Balcony = p.Balcony;
                p2.Bathrooms = p.Bathrooms;
                p2.Bedrooms = p.Bedrooms;
                p2.Cable_TV = p.Cable_TV;
                p2.City = p.City;
                p2.Garage = p.Garage;
                p2.Garden = p.Garden;
                p2.Heating = p.Heating;
                p2.Internet = p.Internet;
                p2.Pool = p.Pool;
                p2.Price = p.Price;
                p2.Property_Type = p.Property_Type;
                p2.Status = p.Status;
                
                data.SaveChanges();
            }
        }

    }
}
