/*
 * Contract CustomerController uses for verifying, logging out and saving customers.
 */
using System;
using System.Web;

namespace EAD_Project.Models
{
    public interface ICustomer
    {
        Boolean Verify(Customer c);
        void Logout(Customer c);
        void save(Customer c);
    }
}
