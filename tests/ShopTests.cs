using Xunit;

namespace Tests
{
    public class ShopTests
    {
        [Fact]
        public void ShippedAdminSignsInAndAWrongPasswordReturnsToLogin()
        {
            Assert.Equal("/home/login", new Visitor().Get("/home/signin?username=admin&password=wrong").RedirectPath);
            Assert.Equal("/admin/index", new Visitor().Get("/home/signin?username=admin&password=admin123").RedirectPath);
        }
    }
}
