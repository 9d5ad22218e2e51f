/*
 * Drives the tailoring part of the site the way a browser would, through Submit, which reads each
 * form, checks its target and fields, and posts them with the page's anti-forgery token. Customer
 * registers and signs in a fresh visitor, whose cookie then carries the login. Images reads the
 * upload folder of the site's source tree straight from disk, so the order test can see which
 * picture file a request created. The tests cover name checks and validation, login and logout,
 * order placement with its picture, and the explore page.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace Tests
{
    public class TailoringTests
    {
        /// <summary>Fills in a page's form as a browser would: checks its target and fields, then posts them with its token.</summary>
        private static Page Submit(Visitor v, string page, string action, string[] files, params string[] fields)
        {
            string body = v.Get(page).Body;
            Assert.Contains($"action=\"{action}\"", body);
            // Form names are the even-index entries of fields plus each file's field part before
            // ':'. The token is added only after this check, because the token's hidden input is
            // matched separately by Token.
            var names = fields.Where((f, i) => i % 2 == 0).Concat(files ?? new string[0]).Select(f => f.Split(':')[0]);
            Assert.All(names, n => Assert.Contains($"name=\"{n}\"", body));
            // Token makes its own GET of the page, so the posted token matches the anti-forgery
            // cookie this visitor now holds.
            fields = new[] { "__RequestVerificationToken", v.Token(page) }.Concat(fields).ToArray();
            if (files == null) return v.Post(action, fields);
            Assert.Contains("enctype=\"multipart/form-data\"", body);
            return v.Upload(action, files, fields);
        }

        /// <summary>Registers a new customer and logs it in.</summary>
        private static Visitor Customer(out string uname)
        {
            var v = new Visitor();
            uname = Visitor.Unique("tailor");
            Assert.Equal("/", Submit(v, "/Customer/Register", "/Customer/Save", null,
                "Cname", uname, "Phone", "03001234567", "Uname", uname, "Password", "pw").RedirectPath);
            Assert.Equal("/", Submit(v, "/Customer/Login", "/Customer/Verify", null, "Uname", uname, "Password", "pw").RedirectPath);
            return v;
        }

        private static string[] Images()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Climbs from the test output folder to the nearest ancestor that holds
            // src/EAD_Project.
            while (!Directory.Exists(Path.Combine(dir.FullName, "src/EAD_Project")))
            {
                dir = dir.Parent;
            }
            return Directory.GetFiles(Path.Combine(dir.FullName, "src/EAD_Project/Images")).Select(Path.GetFileName).ToArray();
        }

        [Fact]
        public void RegisteredNameIsTakenAndAMissingNameOrLongPhoneReturnsTheForm()
        {
            Customer(out string uname);
            Assert.Equal("true", new Visitor().Get("/Customer/CheckUserName?UName=" + uname).Body);
            Assert.Equal("false", new Visitor().Get("/Customer/CheckUserName?UName=" + Visitor.Unique("free")).Body);

            var form = Submit(new Visitor(), "/Customer/Register", "/Customer/Save", null,
                "Cname", "", "Phone", "030012345678", "Uname", Visitor.Unique("tailor"), "Password", "pw");
            Assert.Equal(HttpStatusCode.OK, form.Status);
            Assert.Contains("Name must be entered", form.Body);
            Assert.Contains("maximum length of 11", form.Body);
        }

        [Fact]
        public void CustomerLogsInAndOutAndAWrongPasswordLeavesNoLogin()
        {
            Assert.Equal("/Customer/Login", new Visitor().Get("/Order/Order").RedirectPath);
            var v = Customer(out string uname);
            // The Order page carries the logout form; logging out redirects to / and takes away
            // access to Order.
            Assert.Equal("/", Submit(v, "/Order/Order", "/Customer/Logout", null, "Uname", uname).RedirectPath);
            Assert.Equal("/Customer/Login", v.Get("/Order/Order").RedirectPath);

            var w = new Visitor();
            var login = Submit(w, "/Customer/Login", "/Customer/Verify", null, "Uname", uname, "Password", "wrong");
            // A wrong password re-renders the login form instead of redirecting.
            Assert.Contains("action=\"/Customer/Verify\"", login.Body);
            Assert.Equal("/Customer/Login", w.Get("/Order/Order").RedirectPath);
        }

        [Fact]
        public void PlacedOrderKeepsItsPictureAndAFileThatIsNoPictureIsRefused()
        {
            var v = Customer(out string uname);
            Func<string, Page> place = file => Submit(v, "/Order/Order", "/Order/Place", new[] { file },
                "Cname", uname, "ProdName", "Shirt", "Size", "M", "Quantity", "2", "DueDate", "2030-01-31");
            var before = Images();
            Assert.Equal("/", place("file").RedirectPath);
            // Exactly one new file must appear. Single depends on no other upload landing in
            // between, and the assembly turns off parallel test runs.
            string picture = Images().Except(before).Single();
            Assert.Equal(HttpStatusCode.OK, new Visitor().Get("/Images/" + picture).Status);

            // This upload sends the same GIF bytes as the accepted one, and only its .txt name
            // differs. It is refused with a message, and the unchanged count shows that no file
            // was saved.
            Assert.Contains("Image must be a picture file", place("file:notes.txt").Body);
            Assert.Equal(before.Length + 1, Images().Length);
        }

        [Fact]
        public void ExplorePageShows()
        {
            Assert.Contains("<h1>Explore</h1>", new Visitor().Get("/Admin/explore").Body);
        }
    }
}
