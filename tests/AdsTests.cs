/*
 * Drives the ads site end to end through Visitor sessions: who may open each panel, the admin's
 * verification of new users, adding and deleting states, cities, categories and sub-categories,
 * and posting, selling and deleting ads with pictures. Admin and NewUser supply accounts, Id
 * scrapes the numeric id that a page gives a name, and Places creates a fresh set of four names
 * that later calls look up by id. Every test runs against the same server and data, so each one
 * works on names it made unique and checks only those.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class AdsTests
    {
        /// <summary>The account that the site's login recognises as the admin, registered where it is free.</summary>
        private static Visitor Admin()
        {
            // check_uName answers "false" for an email that is not yet registered, so the admin
            // account is created on the first call only and later calls just log in to it.
            if (new Visitor().Get("/User/check_uName?name=admin@portal.example").Body == "false")
            {
                PropertyTests.Register("admin@portal.example");
            }
            return PropertyTests.LogIn("admin@portal.example");
        }

        /// <summary>Registers a new user, gives its id as the admin sees it, and verifies it if asked.</summary>
        private static string NewUser(Visitor admin, bool verify, out string email)
        {
            email = Visitor.Unique("user") + "@site.example";
            string phone = Visitor.Unique("0300");
            PropertyTests.Register(email, phone);
            // The phone is unique, so the pattern "User N, phone P" matches only this user's row
            // in the admin's option 0 list, which holds the user before verification too.
            string id = Regex.Match(admin.Post("/Panel/UsersData", "option", "0").Body, @"User (\d+), phone " + phone).Groups[1].Value;
            if (verify)
            {
                admin.Post("/Panel/verifyUser", "userId", id);
            }
            return id;
        }

        /// <summary>The id that a page gives the named state, city, category or sub-category.</summary>
        private static string Id(Visitor visitor, string page, string name)
        {
            // PostAd is fetched with GET and lists choices as option tags (value="N">Name<), while
            // the other pages are POSTed and the id is the first value attribute after the name;
            // Singleline lets that match cross line breaks.
            string body = page == "PostAd" ? visitor.Get("/Panel/PostAd").Body : visitor.Post("/Panel/" + page).Body;
            return Regex.Match(body, page == "PostAd" ? @"value=""(\d+)"">" + name + "<" : name + @"\b.*?value=""(\d+)""", RegexOptions.Singleline).Groups[1].Value;
        }

        /// <summary>
        /// Going by the tests below, option 1 lists verified users and option 2 unverified ones.
        /// </summary>
        private static string Listed(Visitor admin, string option)
        {
            return admin.Post("/Panel/UsersData", "option", option).Body;
        }

        [Fact]
        public void VisitorsGoToLoginAndEachPanelSendsTheOtherKindOfAccountToItsOwn()
        {
            foreach (string page in new[] { "/Panel/UserPanel", "/Panel/AdminPanel", "/Panel/PostAd" })
            {
                Assert.Equal("/User/Login", new Visitor().Get(page).RedirectPath);
            }
            // Each kind of account is sent to its own panel: the admin away from the user panel, a
            // member away from the admin panel.
            Assert.Equal("/Panel/AdminPanel", Admin().Get("/Panel/UserPanel").RedirectPath);
            Assert.Equal("/Panel/UserPanel", PropertyTests.Member().Get("/Panel/AdminPanel").RedirectPath);
        }

        [Fact]
        public void UnverifiedUserWaitsForTheAdminsVerification()
        {
            var admin = Admin();
            string email;
            string id = NewUser(admin, false, out email);
            var user = PropertyTests.LogIn(email);
            Assert.Equal("/User/notVerified", user.Get("/Panel/UserPanel").RedirectPath);
            Assert.Contains("<h1>Not verified", user.Get("/User/notVerified").Body);
            // The user's own verify call must have no effect: an anonymous list shows no row for
            // the user, and the admin still sees the user only among the unverified.
            user.Post("/Panel/verifyUser", "userId", id);
            Assert.DoesNotContain("User " + id + ",", new Visitor().Post("/Panel/UsersData", "option", "0").Body);
            Assert.Contains("User " + id + ",", Listed(admin, "2"));
            Assert.DoesNotContain("User " + id + ",", Listed(admin, "1"));

            // Only the admin's call moves the user from list 2 to list 1, after which the user
            // panel opens with 200.
            admin.Post("/Panel/verifyUser", "userId", id);
            Assert.Contains("User " + id + ",", Listed(admin, "1"));
            Assert.DoesNotContain("User " + id + ",", Listed(admin, "2"));
            Assert.Equal(HttpStatusCode.OK, PropertyTests.LogIn(email).Get("/Panel/UserPanel").Status);
        }

        /// <summary>Adds a new state with a city and a new category with a sub-category; gives their names in that order.</summary>
        private static string[] Places(Visitor admin)
        {
            // The site refuses names that exist, so every run needs fresh names.
            string[] names = { Visitor.Unique("State"), Visitor.Unique("City"), Visitor.Unique("Category"), Visitor.Unique("Sub") };
            // The city and sub-category calls need the id of the state and category just added, so
            // each Id lookup must run after its add; the category is an upload because it carries
            // a picture.
            string answers = admin.Post("/Panel/addState", "state", names[0]).Body
                + admin.Post("/Panel/addNewCity", "stateId", Id(admin, "stateCity", names[0]), "city", names[1]).Body
                + admin.Upload("/Panel/addCategory", new[] { "picture" }, "category", names[2]).Body
                + admin.Post("/Panel/addNewSubCategory", "categId", Id(admin, "categorySubcategory", names[2]), "subCateg", names[3]).Body;
            // All four answers must be exactly {"success":0}, so the joined text is four copies of
            // it.
            Assert.Equal(string.Concat(Enumerable.Repeat("{\"success\":0}", 4)), answers);
            return names;
        }

        [Fact]
        public void NamesThatExistAreRefusedWhateverTheirCase()
        {
            var admin = Admin();
            string[] names = Places(admin);
            Assert.Contains(names[1], admin.Post("/Panel/stateCity").Body);
            Assert.Contains(names[3], admin.Post("/Panel/categorySubcategory").Body);
            // Answer 1 means refused: each name already exists and differs only in case.
            Assert.Contains("\"success\":1", admin.Post("/Panel/addState", "state", names[0].ToUpperInvariant()).Body);
            Assert.Contains("\"success\":1", admin.Post("/Panel/addNewCity", "stateId", Id(admin, "stateCity", names[0]), "city", names[1].ToLowerInvariant()).Body);
            Assert.Contains("\"success\":1", admin.Upload("/Panel/addCategory", new[] { "picture" }, "category", names[2].ToUpperInvariant()).Body);
            Assert.Contains("\"success\":1", admin.Post("/Panel/addNewSubCategory", "categId", Id(admin, "categorySubcategory", names[2]), "subCateg", names[3].ToLowerInvariant()).Body);
            // Answer 2 means refused for the file: a new category name whose picture has an .aspx
            // name.
            Assert.Contains("\"success\":2", admin.Upload("/Panel/addCategory", new[] { "picture:icon.aspx" }, "category", Visitor.Unique("Category")).Body);
            // A member who is not the admin gets 401 from the admin's actions.
            Assert.Equal(HttpStatusCode.Unauthorized, PropertyTests.Member().Post("/Panel/addState", "state", Visitor.Unique("State")).Status);
        }

        [Fact]
        public void DeletingAStateOrCategoryRemovesItsCitiesOrSubCategories()
        {
            var admin = Admin();
            string[] names = Places(admin);
            // A cityId of -1 with a state id deletes the state itself; the checks below confirm
            // its city also vanishes from the PostAd choices.
            admin.Post("/Panel/deleteStateCity", "stateId", Id(admin, "stateCity", names[0]), "cityId", "-1");
            admin.Post("/Panel/deleteCategorySubCategory", "categoryId", Id(admin, "categorySubcategory", names[2]), "subCategoryId", "-1");
            Assert.DoesNotContain(names[0], admin.Post("/Panel/stateCity").Body);
            Assert.DoesNotContain(names[2], admin.Post("/Panel/categorySubcategory").Body);
            string choices = PropertyTests.Member().Get("/Panel/PostAd").Body;
            Assert.DoesNotContain(names[1], choices);
            Assert.DoesNotContain(names[3], choices);
        }

        [Fact]
        public void AdsWhoseCityOrSubCategoryIsDeletedDropOutOfBothPanelsAndTheOthersStay()
        {
            var admin = Admin();
            // Two fresh sets, so the three ads can be spread over different cities and
            // sub-categories.
            string[] first = Places(admin), second = Places(admin);
            string email;
            NewUser(admin, true, out email);
            var user = PropertyTests.LogIn(email);
            string[] titles = { Visitor.Unique("Bike"), Visitor.Unique("Desk"), Visitor.Unique("Lamp") };
            // Each entry is [city, sub-category]: ad 0 uses the first city, ad 1 the second
            // sub-category, and ad 2 the second city with the first sub-category, so deleting the
            // first city and the second sub-category must remove ads 0 and 1 and leave ad 2.
            string[][] placeOf = { new[] { first[1], first[3] }, new[] { second[1], second[3] }, new[] { second[1], first[3] } };
            for (int i = 0; i < titles.Length; i++)
            {
                user.Upload("/Panel/PostAd", new[] { "pictures" }, "title", titles[i], "description", "Used", "price", "90",
                    "category", Id(user, "PostAd", placeOf[i][1]), "city", Id(user, "PostAd", placeOf[i][0]));
            }
            string cityId = Id(user, "PostAd", first[1]), subCategoryId = Id(user, "PostAd", second[3]);
            // Here stateId is 0 and a real city id is given, so the call targets that single city.
            admin.Post("/Panel/deleteStateCity", "stateId", "0", "cityId", cityId);
            admin.Post("/Panel/deleteCategorySubCategory", "categoryId", "0", "subCategoryId", subCategoryId);
            foreach (var panel in new[] { admin.Get("/Panel/AdminPanel"), user.Get("/Panel/UserPanel") })
            {
                Assert.Equal(HttpStatusCode.OK, panel.Status);
                Assert.Contains(titles[2], panel.Body);
                Assert.DoesNotContain(titles[0], panel.Body);
                Assert.DoesNotContain(titles[1], panel.Body);
            }
        }

        [Fact]
        public void PostedAdIsListedViewedSoldAndDeleted()
        {
            var admin = Admin();
            string[] names = Places(admin);
            string email;
            NewUser(admin, true, out email);
            var user = PropertyTests.LogIn(email);
            string[] titles = { Visitor.Unique("Car"), Visitor.Unique("Phone") };
            string[] files = new[] { "blue", "grey", "red", "green" }.Select(colour => "pictures:" + Visitor.Unique(colour) + ".gif").ToArray();
            Assert.Equal("/Panel/PostAd", user.Upload("/Panel/PostAd", files.Append("pictures:page.aspx").ToArray(), "title", titles[0], "description", "Clean",
                "price", "1500", "category", Id(user, "PostAd", names[3]), "city", Id(user, "PostAd", names[1])).RedirectPath);
            // With the .gif files alone, both ads are stored and the poster lands on the user
            // panel.
            foreach (string title in titles)
            {
                Assert.Equal("/Panel/UserPanel", user.Upload("/Panel/PostAd", files, "title", title, "description", "Clean",
                    "price", "1500", "category", Id(user, "PostAd", names[3]), "city", Id(user, "PostAd", names[1])).RedirectPath);
            }
            string ad = user.Get("/Panel/UserPanel").Body;
            Assert.Single(Regex.Matches(ad, titles[0] + ":"));
            // Cutting the body at the title makes the later patterns find this ad's parts first.
            ad = ad.Substring(ad.IndexOf(titles[0]));
            Assert.Contains(names[3] + ", " + names[1] + ", " + names[0], ad);
            // Only src attributes before the ad's first form belong to this ad; both lists are
            // sorted so picture order does not matter.
            var pictures = Regex.Matches(ad.Substring(0, ad.IndexOf("<form")), "src=\"([^\"]*)\"");
            Assert.Equal(files.Select(f => "GIF89a" + f.Split(':')[1]).OrderBy(b => b), pictures.Select(p => user.Get(p.Groups[1].Value).Body).OrderBy(b => b));
            // The first adId after the title is this ad's id.
            string id = Regex.Match(ad, @"name=""adId"" value=""(\d+)""").Groups[1].Value;

            Assert.Contains("\"price\":1500,\"subCategoryId\":" + Id(user, "PostAd", names[3]), user.Post("/Panel/getEditAd", "adId", id).Body);
            Assert.Contains("\"state\":\"" + names[0], admin.Post("/Panel/viewAd", "id", id).Body);
            var stranger = PropertyTests.Member();
            Assert.Contains("\"success\":false", stranger.Post("/Panel/sold", "adId", id).Body + stranger.Post("/Panel/deleteAd", "adId", id).Body);
            Assert.Contains(titles[0] + ": 1500<", user.Get("/Panel/UserPanel").Body);
            Assert.Contains("\"success\":true", user.Post("/Panel/sold", "adId", id).Body);
            Assert.Contains(titles[0] + ": 1500 (sold)", user.Get("/Panel/UserPanel").Body);
            Assert.Contains(titles[0], admin.Get("/Panel/AdminPanel").Body);

            admin.Post("/Panel/delete", "adId", id);
            Assert.DoesNotContain(titles[0], admin.Get("/Panel/AdminPanel").Body);
            // Once the admin has deleted the ad, viewing it answers 500.
            Assert.Equal(HttpStatusCode.InternalServerError, admin.Post("/Panel/viewAd", "id", id).Status);
            // The second ad's id is the first adId that follows its title.
            string other = Regex.Match(user.Get("/Panel/UserPanel").Body, titles[1] + @".*?name=""adId"" value=""(\d+)""", RegexOptions.Singleline).Groups[1].Value;
            Assert.Contains("\"success\":true", user.Post("/Panel/deleteAd", "adId", other).Body);
            Assert.DoesNotContain(titles[1], user.Get("/Panel/UserPanel").Body);
        }
    }
}
