using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models;
using System.Net.Mail;
using System.Data;

namespace EAD_Project.Controllers
{
    public class AdminPointsController : Controller
    {
        public ActionResult AdminPoints()
        {
            return View();
        }

        public JsonResult getPlayers(int id)
        {
            FantasyDBEntities db = new FantasyDBEntities();
            List<Player> players = db.Players.Where(x => x.Cid == id).ToList();
            var result = players.Select(x => new { x.Cid, x.FullName, x.Role, x.Pid});

           
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult updatePoints()
        {
            if (Session["leagueAdmin"] == null)
            {
                return RedirectToAction("Login", "Login");
            }
            FantasyDBEntities db = new FantasyDBEntities();
           
            string a = "";
            string PID = "";

            foreach (var key in Request.Form.Keys)
            {
                a = Request.Form[key.ToString()].ToString();
                PID = key.ToString();
                Player player = new Player();
                player = db.Players.Find(int.Parse(PID));

                if(a == (""))
                {
                    var points = int.Parse(player.TotalPoints);
                    player.TotalPoints = points.ToString();
                    player.Points = "0";

                } else
                {
                    var points = int.Parse(player.TotalPoints) + int.Parse(a);
                    player.TotalPoints = points.ToString();
                    player.Points = a;
                }
                
                db.SaveChanges();
               
            }

            //Distribute Points to all 11 Players

            List<Team> teams = db.Teams.ToList();

            foreach (Team t in teams)
            {
                if (t.GK == null)
                {
                    continue;
                }
                int Tpoints = 0;
                Player player = new Player();
                player = db.Players.Find(t.GK);
                Tpoints = Tpoints + int.Parse(player.TotalPoints);

                player = db.Players.Find(t.RB);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;

                player = db.Players.Find(t.RCB);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;

                player = db.Players.Find(t.LCB);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;

                player = db.Players.Find(t.LB);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;

                player = db.Players.Find(t.RM);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;

                player = db.Players.Find(t.RCM);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;

                player = db.Players.Find(t.LCM);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;

                player = db.Players.Find(t.LM);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;

                player = db.Players.Find(t.RS);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;

                player = db.Players.Find(t.LS);
                Tpoints = Tpoints + int.Parse(player.TotalPoints); ;


                t.Points = Tpoints.ToString();

            }

            db.SaveChanges();

            List<Participant> participants = db.Participants.ToList();

            foreach(Participant p in participants)
            {
                Team t = new Team();
                t = db.Teams.Find(p.Tid);

                int OldPoints = 0;
                OldPoints = int.Parse(t.Points) - int.Parse(p.TotalPoints);
                p.MDP = OldPoints.ToString();

                p.TotalPoints = t.Points;
            }
            db.SaveChanges();
            
            return RedirectToAction("AdminPoints", "AdminPoints");
        }
    }
}
