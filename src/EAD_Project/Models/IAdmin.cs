/*
 * Contract for admin sign-in, sign-out and listing unseen orders.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace EAD_Project.Models
{
    public interface IAdmin
    {
        Boolean Verify(Admin a);
        List<Order> ViewOrder(Admin a);
        void SignOut(Admin a);
        void search(Order o);

    }
}
