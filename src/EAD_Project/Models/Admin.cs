/*
 * Defines the Admin entity and AdminRepository, which implements IAdmin over Database1Entities
 * with a fresh context per call. Verify matches name and password, then sets IsLoggedIn to 1.
 * SignOut resets it to 0. ViewOrder returns orders not yet seen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;

namespace EAD_Project.Models
{
    public class Admin
    {
        public int Id { get; set; }
        [Required(ErrorMessage ="Name must be entered")]
        public string Name { get; set;}
        [Required(ErrorMessage ="Password must be entered")]
        public string Password { get; set; }
        public Nullable<int> IsLoggedIn { get; set; }
    }
    public class AdminRepository : IAdmin
    {
        public bool Verify(Admin a)
        {
            Database1Entities d = new Database1Entities();
            int matches = d.Admin.Where(n => n.Name.Equals(a.Name) && n.Password.Equals(a.Password)).Count();
            // Exactly one match is required. Zero matches, or two rows with the same name and
            // password, both return false.
            if (matches == 1)
            {
                // The row to flag is found by name alone.
                d.Admin.First(n => n.Name.Equals(a.Name)).IsLoggedIn = 1;
                d.SaveChanges();
                return true;
            }
            return false;
        }
        public List<Order> ViewOrder(Admin a)
        {
            Database1Entities d = new Database1Entities();
            // Only rows with Seen equal to 0 are returned. A null Seen is excluded.
            List<Order> o = d.Order.Where(x => x.Seen == 0).ToList();
            return o;
        }
        public void SignOut(Admin a)
        {
            Database1Entities d = new Database1Entities();
            // Every row with that name is reset. With no match, nothing changes.
            d.Admin.Where(n => n.Name.Equals(a.Name)).ToList().ForEach(n => n.IsLoggedIn = 0);
            d.SaveChanges();
        }
        public void search(Order o) { }
    }
}
