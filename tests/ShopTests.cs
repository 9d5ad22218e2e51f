/*
 * Drives the shop site over HTTP through Visitor, with each test using fresh visitors so that
 * their cookie containers keep signed-in admins apart from anonymous users. Admin() signs a
 * visitor in, and later requests reuse its cookie. HasForm checks rendered markup for a form
 * target and its field names. Product builds the alternating name/value list that the product
 * forms post. The tests cover sign-in, public pages, customer registration, contact messages and
 * their deletion by the admin, product add, edit and delete with picture upload, and the redirects
 * that guard admin pages.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Field names shared by the add and update product forms; Product pairs each one with a
        /// value, and HasForm expects each on those forms.
        /// </summary>
        private static readonly string[] Fields = { "pname", "cname", "total_amount", "pricePerPc", "length_foot", "stock", "diameter", "shape" };

        /// <summary>
        /// The visitor's cookie container keeps the admin session. The sign-in response is not
        /// checked, so a failed sign-in only shows later as redirects to /home/login.
        /// </summary>
        private static Visitor Admin()
        {
            var admin = new Visitor();
            admin.Post("/home/signin", "username", "admin", "password", "admin123");
            return admin;
        }

        /// <summary>
        /// These are plain substring checks on the whole body, so they do not tie a field to the
        /// form with that action.
        /// </summary>
        private static void HasForm(Page page, string action, params string[] fields)
        {
            Assert.Contains($"action=\"{action}\"", page.Body);
            Assert.All(fields, f => Assert.Contains($"name=\"{f}\"", page.Body));
        }

        /// <summary>
        /// Gives name/value pairs in Fields order, with pname set to name and every other field set
        /// to "2"; Product("p") yields pname, p, cname, 2, total_amount, 2 and so on, 16 strings in
        /// all.
        /// </summary>
        private static string[] Product(string name) => Fields.SelectMany(f => new[] { f, f == "pname" ? name : "2" }).ToArray();

        [Fact]
        public void ShippedAdminSignsInAndAWrongPasswordReturnsToLogin()
        {
            Assert.Equal("/home/login", new Visitor().Get("/home/signin?username=admin&password=wrong").RedirectPath);
            Assert.EndsWith("/admin/index", new Visitor().Get("/home/signin?username=admin&password=admin123").Location);
        }

        [Fact]
        public void ShopPagesShow()
        {
            // Each of these 14 paths plus single/single1 to single8, 22 in total, is fetched by a
            // new signed-out visitor, so the admin pages listed here must also answer 200 without
            // a session.
            Assert.All("home/index home/blog home/blog_single home/checkout cv/index cv/p product/index product/product2 product/productiil product/productinsha product/productpak single/index admin/adminlogin admin/PartialPage"
                .Split(' ').Concat(Enumerable.Range(1, 8).Select(i => "single/single" + i)),
                p => Assert.Equal(200, (int)new Visitor().Get("/" + p).Status));
        }

        [Fact]
        public void RegisteredCustomerCannotSignIn()
        {
            var v = new Visitor();
            string name = Visitor.Unique("cust");
            HasForm(v.Get("/home/register"), "/home/addUser", "name", "password", "address", "email", "username");
            Assert.Equal("/home/login", v.Post("/home/addUser", "name", name, "password", "pw", "address", "a", "email", "e", "username", name).RedirectPath);
            HasForm(v.Get("/home/login"), "/home/signin", "username", "password");
            // Signing in with the credentials just registered still leads back to /home/login, so
            // the new customer is not admitted.
            Assert.Equal("/home/login", v.Post("/home/signin", "username", name, "password", "pw").RedirectPath);
        }

        [Fact]
        public void ContactMessagesShowOnContactAndMembersAndEachDeleteRemovesItsOwn()
        {
            var v = new Visitor();
            string first = Visitor.Unique("subj"), second = Visitor.Unique("subj");
            HasForm(v.Get("/home/contact"), "/home/SaveContacter", "name", "email", "subject", "message");
            foreach (string subject in new[] { first, second })
            {
                // The final true makes the comparison ignore case.
                Assert.Equal("/home/contact", v.Post("/home/SaveContacter", "name", "n", "email", "e", "subject", subject, "message", "m").RedirectPath, true);
            }
            Assert.Contains(second, v.Get("/home/contact").Body);
            Assert.Equal("/home/login", v.Get("/admin/ViewMembers").RedirectPath);
            v = Admin();
            // Pulls out the Delete1 link that follows the second message's subject and body text.
            // Unique subjects are hex only, so they need no regex escaping.
            string delete = Regex.Match(v.Get("/admin/ViewMembers").Body, second + " - m <a href=\"(/admin/Delete1/\\d+)\"").Groups[1].Value;
            Assert.Equal("/admin/ViewMembers", v.Get(delete).RedirectPath);
            string members = v.Get("/admin/ViewMembers").Body;
            // The first message survives, so the link removes only the row with its own id.
            Assert.Contains(first, members);
            Assert.DoesNotContain(second, members);
        }

        [Fact]
        public void AdminManagesProducts()
        {
            var admin = Admin();
            string name = Visitor.Unique("pipe"), pic = name + ".gif";
            var add = admin.Get("/admin/Add");
            HasForm(add, "/admin/SaveProductAdmin", Fields.Append("file").ToArray());
            Assert.Contains("multipart/form-data", add.Body);
            // A file named page.aspx is refused: the response renders the add form again instead
            // of redirecting.
            Assert.Contains("action=\"/admin/SaveProductAdmin\"", admin.Upload("/admin/SaveProductAdmin", new[] { "file:page.aspx" }, Product(name)).Body);
            Assert.Equal("/admin/Main", admin.Upload("/admin/SaveProductAdmin", new[] { "file:" + pic }, Product(name)).RedirectPath);
            // The second product reuses the same uploaded file name, and the assertions below then
            // require a distinct stored picture path for each product.
            Assert.Equal("/admin/Main", admin.Upload("/admin/SaveProductAdmin", new[] { "file:" + pic }, Product(name + "y")).RedirectPath);
            // Finds a product's picture path through the alt text that Main renders with the
            // product name.
            string Img(string product) => Regex.Match(admin.Get("/admin/Main").Body, $"<img src=\"(/pimg/[^\"]*)\" alt=\"{product}\"").Groups[1].Value;
            string img = Img(name);
            Assert.NotEqual(img, Img(name + "y"));
            Assert.All(new[] { "index", "search" }, l => Assert.Contains($"<img src=\"{img}\"", admin.Get("/admin/" + l).Body));
            // Upload sends GIF89a followed by the file name, so this shows the stored file is
            // served back unchanged.
            Assert.Equal("GIF89a" + pic, admin.Get(img).Body);
            // Takes the first Update link after the picture, matching lazily across line breaks,
            // as that product's id.
            string id = Regex.Match(admin.Get("/admin/Main").Body, $"<img src=\"{img}\"(?s:.*?)Update/(\\d+)").Groups[1].Value;
            HasForm(admin.Get("/admin/Update/" + id), "/admin/EditOK/" + id, Fields);
            Assert.Equal("/admin/Main", admin.Post("/admin/EditOK/" + id, Product(name + "x")).RedirectPath);
            Assert.Contains(name + "x", admin.Get("/admin/Main").Body);
            Assert.Equal("/admin/Main", admin.Get("/admin/Delete/" + id).RedirectPath);
            Assert.DoesNotContain(img, admin.Get("/admin/Main").Body);
        }

        [Fact]
        public void AdminHeaderLinksAndEditNeedsLogin()
        {
            var v = new Visitor();
            Assert.All(new[] { "Main", "Add", "search", "ViewMembers" }, p => Assert.Contains($"href=\"/admin/{p}\"", v.Get("/admin/AdminPartialHeader").Body));
            // Every one of these requests comes from a signed-out visitor, including the edit and
            // delete routes, and each must redirect to the login page.
            Assert.All(new[] { "Add", "Update/1", "EditOK/1", "Delete/1", "ViewMembers", "Delete1/1" }, p => Assert.Equal("/home/login", v.Get("/admin/" + p).RedirectPath));
            // A bare "file" entry makes Upload send a generated .gif name, so even a well-formed
            // product post is turned away without a session.
            Assert.Equal("/home/login", v.Upload("/admin/SaveProductAdmin", new[] { "file" }, Product("pipe")).RedirectPath);
        }
    }
}
