using System.Linq;
using System.Net;
using System.Text.Json;
using Xunit;

namespace Tests
{
    public class LeagueTests
    {
        [Fact]
        public void RulesAndPrizesPagesShowWhateverTheCaseOfTheirUrl()
        {
            var visitor = new Visitor();
            foreach (string path in new[] { "/Rules/Index", "/rules/index", "/Rules/goToRules", "/Rules2/Rules2", "/Prizes/Index", "/prizes/gotoprize", "/Prizes2/Prizes2" })
            {
                var page = visitor.Get(path);
                Assert.Equal(HttpStatusCode.OK, page.Status);
                Assert.Contains(path.Contains("ules") ? "<h1>Rules" : "<h1>Prizes", page.Body);
            }
        }

        [Fact]
        public void ClubPlayersComeFromTheShippedData()
        {
            var players = JsonDocument.Parse(new Visitor().Get("/CreateTeam/getPlayer/1").Body).RootElement.EnumerateArray().ToList();
            Assert.Equal(11, players.Count);
            Assert.All(players, p => Assert.Equal(1, p.GetProperty("Cid").GetInt32()));
            Assert.Equal(new[] { "DEF", "FWD", "GK", "MID" }, players.Select(p => p.GetProperty("Role").GetString()).Distinct().OrderBy(r => r));
        }
    }
}
