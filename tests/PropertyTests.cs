using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    public class PropertyTests
    {
        /// <summary>Registers and logs in a new account.</summary>
        public static Visitor Member(string email = null)
        {
            var member = new Visitor();
            email = email ?? Visitor.Unique("member") + "@site.example";
            member.Post("/User/singUp", "First_Name", "Sam", "Last_Nme", "Lee", "Email_Address", email, "Password", "pw1", "Confirm_Password", "pw1", "phone", "03001234567");
            Assert.Equal("/", member.Post("/User/login_confirm", "Email_Address", email, "Password", "pw1").RedirectPath);
            return member;
        }

        private static JsonElement Found(int typeId, string address)
        {
            return JsonDocument.Parse(new Visitor().Get("/Property/SearchResult/" + typeId).Body).RootElement
                .EnumerateArray().SingleOrDefault(p => p.GetProperty("Address").GetString() == address);
        }

        [Fact]
        public void AddedPropertyIsFoundByTypeChangedAndRemoved()
        {
            var member = Member();
            string address = Visitor.Unique("Street ");
            var added = member.Upload("/Property/AddingProperty", new[] { "pic1", "pic2", "pic3", "pic4" },
                "Address", address, "City", "Lahore", "Price", "1500000", "Bedrooms", "3", "Property_Type", "Single House");
            Assert.Equal("/Property/addProperty", added.RedirectPath);
            var found = Found(2, address);
            Assert.Equal("Single House", found.GetProperty("p_type").GetString());
            Assert.Contains("PropertyImages/", found.GetProperty("picPat").GetString());
            int id = found.GetProperty("Id").GetInt32();

            member.Post("/Property/editingProperty/" + id, "Address", address, "City", "Multan", "Price", "900", "Property_Type", "2");
            Assert.Equal("Multan", Found(2, address).GetProperty("City").GetString());

            Assert.Equal("/Property/MyProperties", member.Get("/Property/removeProperty/" + id).RedirectPath);
            Assert.Equal(JsonValueKind.Undefined, Found(2, address).ValueKind);
        }
    }
}
