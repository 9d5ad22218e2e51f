/*
 * Defines IUser and its Entity Framework implementation over the Tables set, with each method
 * opening and disposing its own Database1Entities context. Accounts are matched on Email_Address
 * and Password together.
 */
using System;
using System.Linq;
using System.Web;

namespace EAD_Project.Models
{
    public interface IUser
    {
        void signUp(Table u);
        bool login_confirm(Table u);
        int get_ID(Table u);
        bool check_uName(string name);
    }

    public class UserRepository:IUser
    {


        public void signUp(Table u)
        {
            
            using(var data= new Database1Entities())
            {
                data.Tables.Add(u);

                data.SaveChanges();
            }
        }

        /// <summary>
        /// Succeeds only when exactly one row matches; zero matches, or two rows with the same
        /// email and password, both return false.
        /// </summary>
        public bool login_confirm(Table u)
        {
            int login_success=0;
            using (var data = new Database1Entities())
            {
                login_success=data.Tables.Where(x => x.Email_Address == u.Email_Address && x.Password == u.Password).Count();
            }
            if (login_success == 1)
            {
                return true;
            } else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the Id of the last matching row enumerated, or 0 when none match.
        /// </summary>
        public int get_ID(Table u)
        {
            int id=0;
            using(var data=new Database1Entities())
            {
                var i=data.Tables.Where(x => x.Email_Address == u.Email_Address && x.Password == u.Password);

                foreach(var it in i)
                {
                    id = it.Id;
                }


            }
            return id;
        }

        /// <summary>
        /// True as soon as any row has that email, false otherwise.
        /// </summary>
        public bool check_uName(string name)
        {
            
            using (var data = new Database1Entities())
            {
                var i = data.Tables.Where(x => x.Email_Address == name);

                foreach (var it in i)
                {
                    return true;
                }
                
            }
            return false;
        }
    }
}
