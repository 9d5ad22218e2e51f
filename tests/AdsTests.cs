using Xunit;

namespace Tests
{
    public class AdsTests
    {
        [Fact]
        public void AStateIsAddedOnceWhateverItsCase()
        {
            var admin = new Visitor();
            string state = Visitor.Unique("State");
            Assert.Contains("\"success\":0", admin.Post("/Panel/addState", "state", state).Body);
            Assert.Contains("\"success\":1", admin.Post("/Panel/addState", "state", state.ToUpperInvariant()).Body);
        }
    }
}
