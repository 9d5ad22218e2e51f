/*
 * Drives the fantasy league site through Visitor sessions: pages reached whatever the case of
 * their URL, club players served as JSON, sign-up with team creation, sign-in for fans and the
 * admin, transfers within a budget, and the admin's point updates with the rankings they produce.
 * Squad turns a club's eleven into the form fields that team creation and transfer both take,
 * SignUpWithTeam chains sign-up and team creation for a new fan, and Shown reads a labelled value
 * off a page.
 */
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static System.Globalization.CultureInfo;

namespace Tests
{
    public class LeagueTests
    {
        [Fact]
        public void RulesAndPrizesPagesShowWhateverTheCaseOfTheirUrl()
        {
            var visitor = new Visitor();
            // Every path containing "ules" is a rules page and the rest are prize pages, whatever
            // their case.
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
            // Club 1 ships eleven players, all with Cid 1, covering all four roles.
            var players = JsonDocument.Parse(new Visitor().Get("/CreateTeam/getPlayer/1").Body).RootElement.EnumerateArray().ToList();
            Assert.Equal(11, players.Count);
            Assert.All(players, p => Assert.Equal(1, p.GetProperty("Cid").GetInt32()));
            Assert.Equal(new[] { "DEF", "FWD", "GK", "MID" }, players.Select(p => p.GetProperty("Role").GetString()).Distinct().OrderBy(r => r));
        }

        [Fact]
        public void SignUpCreatesTeamSignInOpensLeagueOrAdminHomeAndTakenEmailReturnsToLogin()
        {
            var (visitor, email) = SignUpWithTeam(1);
            AssertLinks(visitor.Get("/Home/Home"), "CreateTeam/CreateTeam", "Points/Points", "Transfer/Transfer", "Leaderboard/Leaderboard", "Rules", "Prizes", "Login/Login");
            // The password comes from SignUpWithTeam; the admin signs in with fixed credentials
            // and lands on its own home.
            Assert.Equal("/Home/Home", new Visitor().Post("/Login/signin", "Email", email, "Password", "secret").RedirectPath);
            Assert.Equal("/AdminHome/AdminHome", new Visitor().Post("/Login/signin", "Email", "admin", "Password", "123").RedirectPath);
            AssertLinks(new Visitor().Get("/AdminHome/AdminHome"), "AdminPoints/AdminPoints", "AdminLeaderboard/AdminLeaderboard");
            // Saving again with a taken email stays on the page with 200 and no Location, showing
            // the sign-in form.
            var taken = new Visitor().Post("/Login/save", "inputEmail", email);
            Assert.Equal(HttpStatusCode.OK, taken.Status);
            Assert.Null(taken.Location);
            Assert.Contains("name=\"Password\"", taken.Body);
        }

        [Fact]
        public void PointsPageAndLeaderboardsShowANewcomerLast()
        {
            var points = SignUpWithTeam(1).Item1.Get("/Points/Points").Body;
            Assert.Equal("5", Shown(points, "Money left"));
            Assert.Contains("<td>GK</td><td>LHL1</td>", points);
            // A newcomer's rank equals the number of participants, so it is last.
            Assert.Equal(Shown(points, "Participants"), Shown(points, "Rank"));
            foreach (string path in new[] { "/Leaderboard/Leaderboard", "/AdminLeaderboard/AdminLeaderboard" })
            {
                // On both boards the last row must be the newcomer's name with 0 points.
                Assert.Matches("<td>" + Shown(points, "Points of") + "</td><td>0</td></tr>\\s*</table>", new Visitor().Get(path).Body);
            }
        }

        [Fact]
        public void TransferStoresANewElevenButRefusesOneOverBudgetOrWithAnUnknownPlayerOrNoLogin()
        {
            Assert.Equal("/Login/Login", new Visitor().Post("/Transfer/UpdateTransfer", Squad(2)).RedirectPath);
            Assert.Equal("/Login/Login", new Visitor().Post("/CreateTeam/CreateNewTeam", Squad(2)).RedirectPath);
            var visitor = SignUpWithTeam(1).Item1;
            // Club 3's eleven is refused; the second squad keeps 21 fields of club 1, ending at
            // LShide, gives that key the unknown id 99999 and drops value; club 2's eleven is
            // stored.
            foreach (var squad in new[] { Squad(3), Squad(1).Take(21).Append("99999").ToArray(), Squad(2) })
            {
                // Only the club 2 squad is expected to begin with player id 12, so it alone counts
                // as stored.
                bool stored = squad[1] == "12";
                Assert.Equal(stored ? "/Home/Home" : "/Transfer/Transfer", visitor.Post("/Transfer/UpdateTransfer", squad).RedirectPath);
                var page = visitor.Get("/Transfer/Transfer").Body;
                Assert.Equal(stored ? "96.5 3.5" : "95 5", Shown(page, "Team value") + " " + Shown(page, "Money left"));
                Assert.Contains(stored ? "KRK1 (8)" : "LHL1 (7.5)", page);
            }
        }

        [Fact]
        public void UpdatePointsAddsPlayerPointsToTeamsAndParticipantsWhoAreRankedByThem()
        {
            Assert.Contains("/AdminPoints/getPlayers/", new Visitor().Get("/AdminPoints/AdminPoints").Body);
            var lions = SignUpWithTeam(1).Item1;
            var kings = SignUpWithTeam(2).Item1;
            // A fan who signs up without an eleven, so point updates must cope with participants
            // who have no team.
            new Visitor().Post("/Login/save", "inputEmail", Visitor.Unique("fan"), "inputClub", "No eleven yet");
            var pids = Players("/AdminPoints/getPlayers/2").Select(p => p.GetProperty("Pid").ToString());
            Assert.Equal("/Login/Login", new Visitor().Post("/AdminPoints/updatePoints", pids.First(), "5").RedirectPath);
            var admin = new Visitor();
            admin.Post("/Login/signin", "Email", "admin", "Password", "123");
            // Posts every club 2 player id as a field whose value is the points, e.g. pid=7 for
            // each of the eleven.
            string Award(string points) => admin.Post("/AdminPoints/updatePoints", pids.SelectMany(pid => new[] { pid, points }).ToArray()).RedirectPath;
            Award("1");
            var before = kings.Get("/Points/Points").Body;
            Assert.Equal("/AdminPoints/AdminPoints", Award("7"));
            var after = kings.Get("/Points/Points").Body;
            // Eleven players at 7 give 77 matchday points, and the total rises by 77 over the
            // earlier award of 1 each.
            Assert.Equal(int.Parse(Shown(before, "Total points")) + 77, int.Parse(Shown(after, "Total points")));
            Assert.Equal("77", Shown(after, "Matchday points"));
            Assert.Contains("<td>KRK1</td><td>7</td>", after);
            Assert.True(int.Parse(Shown(after, "Rank")) < int.Parse(Shown(lions.Get("/Points/Points").Body, "Rank")));
            Award("2");
            // Awarding 2 each then shows 22, so matchday points are replaced, not added up.
            Assert.Equal("22", Shown(kings.Get("/Points/Points").Body, "Matchday points"));
        }

        private static JsonElement.ArrayEnumerator Players(string path) => JsonDocument.Parse(new Visitor().Get(path).Body).RootElement.EnumerateArray();

        /// <summary>A club's eleven (GK, DEF x4, MID x4, FWD x2) as GKhide..LShide and value.</summary>
        private static string[] Squad(int club)
        {
            // The players are paired with positions by index, so this relies on the site listing
            // them as GK, four DEF, four MID, two FWD; prices arrive as strings such as "7.5" and
            // are summed with the invariant culture.
            var players = Players("/CreateTeam/getPlayer/" + club);
            var positions = "GK RB RCB LCB LB RM RCM LCM LM RS LS".Split(' ');
            double value = players.Sum(p => double.Parse(p.GetProperty("Price").GetString(), InvariantCulture));
            return players.SelectMany((p, i) => new[] { positions[i] + "hide", p.GetProperty("Pid").ToString() }).Concat(new[] { "value", value.ToString(InvariantCulture) }).ToArray();
        }

        private static (Visitor, string) SignUpWithTeam(int club)
        {
            var visitor = new Visitor();
            string email = Visitor.Unique("fan") + "@x.test";
            Assert.Contains("name=\"inputClub\"", visitor.Get("/Login/Login").Body);
            // Sign-up must lead to team creation; the team name is unique on every run.
            Assert.Equal("/CreateTeam/CreateTeam", visitor.Post("/Login/save", "inputFName", "Ann", "inputLName", "Lee", "inputEmail", email, "inputPassword", "secret", "inputClub", Visitor.Unique("Team")).RedirectPath);
            Assert.Contains("/CreateTeam/getPlayer/", visitor.Get("/CreateTeam/CreateTeam").Body);
            Assert.Equal("/Home/Home", visitor.Post("/CreateTeam/CreateNewTeam", Squad(club)).RedirectPath);
            return (visitor, email);
        }

        private static void AssertLinks(Page page, params string[] paths) => Assert.All(paths, path => Assert.Contains("href=\"/" + path + "\"", page.Body));

        /// <summary>
        /// Takes the text after the label, an optional colon and a space, up to the next "&lt;";
        /// for "Money left: 5&lt;" it gives "5".
        /// </summary>
        private static string Shown(string body, string label) => Regex.Match(body, label + ":? ([^<]*)<").Groups[1].Value;
    }
}
