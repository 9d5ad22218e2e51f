/*
 * Tests the property site's accounts, adding, search, editing and removal, and holds the Register,
 * LogIn and Member helpers that AdsTests also uses for its accounts. Every account shares the
 * password pw1, so LogIn needs only an email, and Found searches by type id and address to tell
 * whether a property is stored.
 */
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class PropertyTests
    {
        /// <summary>Registers an account with that email.</summary>
        public static void Register(string email, string phone = "03001234567")
        {
            // Nobody checks the answer; callers that need told-apart users pass their own unique
            // phone.
            new Visitor().Post("/User/singUp", "First_Name", "Sam", "Last_Nme", "Lee", "Email_Address", email, "Password", "pw1", "Confirm_Password", "pw1", "phone", phone);
        }

        public static Visitor LogIn(string email)
        {
            var member = new Visitor();
            // A good login redirects to the site root.
            Assert.Equal("/", member.Post("/User/login_confirm", "Email_Address", email, "Password", "pw1").RedirectPath);
            return member;
        }

        /// <summary>Registers and logs in a new account.</summary>
        public static Visitor Member(string phone = "03001234567")
        {
            string email = Visitor.Unique("member") + "@site.example";
            Register(email, phone);
            return LogIn(email);
        }

        private static JsonElement Found(int typeId, string address)
        {
            // SingleOrDefault gives a default element, whose ValueKind is Undefined, when no
            // property has the address; more than one match throws.
            return JsonDocument.Parse(new Visitor().Get("/Property/SearchResult/" + typeId).Body).RootElement
                .EnumerateArray().SingleOrDefault(p => p.GetProperty("Address").GetString() == address);
        }

        private static string Add(Visitor member, string type)
        {
            string address = Visitor.Unique("Street ");
            var added = member.Upload("/Property/AddingProperty", new[] { "pic1:front.gif", "pic2:front.gif", "pic3:front.gif", "pic4:front.gif" },
                "Address", address, "City", "Lahore", "Price", "1500000", "Bedrooms", "3", "Property_Type", type);
            // A successful add redirects back to the add form.
            Assert.Equal("/Property/addProperty", added.RedirectPath);
            return address;
        }

        [Fact]
        public void RegisteredEmailIsTakenAndOnlyItsPasswordLogsIn()
        {
            var visitor = new Visitor();
            Assert.Contains("action=\"/User/singUp\"", visitor.Get("/User/Register").Body);
            string email = Visitor.Unique("owner") + "@site.example";
            Assert.Equal("false", visitor.Get("/User/check_uName?name=" + email).Body);
            // An email and a matching password alone are enough to register, after which the email
            // counts as taken.
            Assert.Equal("/User/Login", visitor.Post("/User/singUp", "Email_Address", email, "Password", "pw2", "Confirm_Password", "pw2").RedirectPath);
            Assert.Equal("true", visitor.Get("/User/check_uName?name=" + email).Body);
            Assert.Equal("true", visitor.Get("/User/Check_SignIn?uName=" + email + "&paswd=pw2").Body);
            Assert.Equal("false", visitor.Get("/User/Check_SignIn?uName=" + email + "&paswd=wrong").Body);

            Assert.Contains("action=\"/User/login_confirm\"", visitor.Get("/User/Login").Body);
            // A wrong password returns to login, and listing properties needs a logged-in account
            // until logout.
            Assert.Equal("/User/Login", visitor.Post("/User/login_confirm", "Email_Address", email, "Password", "wrong").RedirectPath);
            Assert.Equal("/User/Login", visitor.Get("/Property/Properties").RedirectPath);
            Assert.Equal("/", visitor.Post("/User/login_confirm", "Email_Address", email, "Password", "pw2").RedirectPath);
            Assert.Equal(HttpStatusCode.OK, visitor.Get("/Property/Properties").Status);
            visitor.Get("/User/logout");
            Assert.Equal("/User/Login", visitor.Get("/Property/Properties").RedirectPath);
        }

        [Fact]
        public void PagesThatNeedALoginSendAVisitorToLogin()
        {
            foreach (string path in new[] { "addProperty", "Properties", "MyProperties", "PropertyDetail/1", "EditProperty/1", "removeProperty/1", "editingProperty/1" })
            {
                Assert.Equal("/User/Login", new Visitor().Get("/Property/" + path).RedirectPath);
            }
            Assert.Equal("/User/Login", new Visitor().Upload("/Property/AddingProperty", new[] { "pic1", "pic2", "pic3", "pic4" }, "Property_Type", "Villa").RedirectPath);
        }

        [Fact]
        public void AddingReturnsTheFormForMissingPicturesOrAFileThatIsNoPicture()
        {
            var member = Member();
            // Three pictures, or a fourth whose file name ends .aspx, both return the form and
            // store nothing under type 3.
            foreach (var files in new[] { new[] { "pic1", "pic2", "pic3" }, new[] { "pic1", "pic2", "pic3", "pic4:plan.aspx" } })
            {
                string address = Visitor.Unique("Street ");
                Assert.Contains("action=\"/Property/AddingProperty\"", member.Upload("/Property/AddingProperty", files, "Address", address, "Property_Type", "Villa").Body);
                Assert.Equal(JsonValueKind.Undefined, Found(3, address).ValueKind);
            }
        }

        [Fact]
        public void TypeChoiceMapsFamilyAndSingleHouseAndAnythingElse()
        {
            var member = Member();
            // The add form sends the type's name while search uses numbers: Family House is 1,
            // Single House 2 and anything else, such as Villa, 3.
            Assert.Contains("<option value=\"Single House\">", member.Get("/Property/addProperty").Body);
            Assert.Contains("<option value=\"2\">Single House", member.Get("/Property/SearchProperty").Body);
            Assert.Equal("Family House", Found(1, Add(member, "Family House")).GetProperty("p_type").GetString());
            Assert.Equal(3, Found(3, Add(member, "Villa")).GetProperty("Type").GetInt32());
        }

        [Fact]
        public void AddedPropertyIsListedWithItsPicturesChangedAndRemoved()
        {
            var member = Member();
            string address = Add(member, "Single House");
            var found = Found(2, address);
            Assert.Equal("Single House", found.GetProperty("p_type").GetString());
            Assert.Contains("PropertyImages/", found.GetProperty("picPat").GetString());
            int id = found.GetProperty("Id").GetInt32();

            foreach (string list in new[] { "/Property/Properties", "/Property/MyProperties" })
            {
                string body = member.Get(list).Body;
                var item = body.Substring(body.IndexOf(address));
                // The src attributes between the address and the item's remove link belong to it,
                // and all four must differ.
                var pictures = Regex.Matches(item.Substring(0, item.IndexOf("removeProperty/" + id)), "src=\"([^\"]*)\"");
                Assert.Equal(4, pictures.Select(m => m.Value).Distinct().Count());
                Assert.Equal(HttpStatusCode.OK, member.Get(pictures[0].Groups[1].Value).Status);
            }
            Assert.Contains("City: Lahore", member.Get("/Property/PropertyDetail/" + id).Body);
            Assert.Contains("value=\"Lahore\"", member.Get("/Property/EditProperty/" + id).Body);

            // Here the type is sent as "2", and the property stays under type 2 with its new city.
            member.Post("/Property/editingProperty/" + id, "Address", address, "City", "Multan", "Price", "900", "Property_Type", "2");
            Assert.Equal("Multan", Found(2, address).GetProperty("City").GetString());

            // Removal redirects to the owner's list, and search no longer finds the address.
            Assert.Equal("/Property/MyProperties", member.Get("/Property/removeProperty/" + id).RedirectPath);
            Assert.Equal(JsonValueKind.Undefined, Found(2, address).ValueKind);
        }
    }
}
