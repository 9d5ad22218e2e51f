/*
 * Implements ICustomer over Database1Entities, opening a fresh context in each method. Verify
 * checks username and password and flags the match as logged in. Logout resets that flag, and save
 * inserts a new row.
 */
using System;
using System.Linq;
using System.Web;

namespace EAD_Project.Models
{
    public class CustomerRepository : ICustomer
    {
        public bool Verify(Customer c)
        {
            Database1Entities d = new Database1Entities();
            int matches = d.Customer.Where(n => n.Uname.Equals(c.Uname) && n.Password.Equals(c.Password)).Count();
            
            // Exactly one matching row is required. Duplicates, like no match, return false.
            if (matches == 1)
            {
                d.Customer.First(n => n.Uname.Equals(c.Uname)).IsLoggedIn = 1;
                d.SaveChanges();
               
                return true;
            }
            return false;
        }
        public void Logout(Customer c) {
            Database1Entities d = new Database1Entities();
            // All rows with this username get IsLoggedIn 0. An unknown name saves no changes.
            d.Customer.Where(n => n.Uname.Equals(c.Uname)).ToList().ForEach(n => n.IsLoggedIn = 0);
            d.SaveChanges();
        }
        public void save(Customer c)
        {
            Database1Entities d = new Database1Entities();
            d.Customer.Add(c);
            d.SaveChanges();
        }
    }
}
