/*
 * Handles participant registration and sign-in, and keeps the signed-in identity in session. save
 * creates a participant and an empty team for a new email, stores the names and PID in session,
 * and sends the user on to pick a lineup. signin checks the email and password against every
 * participant, then falls back to a fixed admin account that sets the leagueAdmin session flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EAD_Project.Models;

namespace EAD_Project.Controllers
{
    public class LoginController : Controller
    {
        public ActionResult Login()
        {
            return View("Login");
        }
        [HttpPost]
        public ActionResult save()
        {
            string FName = Request["inputFName"];
            string LName = Request["inputLName"];
            string Email = Request["inputEmail"];
            string Password = Request["inputPassword"];
            string Club = Request["inputClub"];

            FantasyDBEntities db = new FantasyDBEntities();
            Participant participant = new Participant();
            Team team = new Team();

            List<Participant> participants = db.Participants.ToList();

            // Registration stops at the login view when the email is already taken; the match is
            // exact, so an email that differs only in case counts as new.
            foreach (Participant p in participants)
            {
                if (p.Email == Email)
                {
                    return View("Login");
                }
            }

            Session["fname"] = FName;
            Session["lname"] = LName;

            team.TeamName = Club;
            team.Points = "0";
            team.TeamValue = "0";

            participant.FName = FName;
            participant.LName = LName;
            participant.Email = Email;
            participant.Password = Password;
            participant.TeamName = Club;
            participant.MDP = "0";
            participant.TotalPoints = "0";

            db.Teams.Add(team);
            participant.Tid = team.Tid;

            // The team and the participant are written by one SaveChanges call, after which the
            // participant's Pid goes into session, where CreateNewTeam uses it to find the team.
            db.Participants.Add(participant);
            db.SaveChanges();
            Session["PID"] = participant.Pid;

            return RedirectToAction("CreateTeam", "CreateTeam");
        }

        [HttpPost]
        public ActionResult signin()
        {
            string Email = Request["Email"];
            string Password = Request["Password"];
            FantasyDBEntities db = new FantasyDBEntities();

            List<Participant> participants = db.Participants.ToList();
            foreach (Participant p in participants)
            {
                if (p.Email == Email && p.Password == Password)
                {
                    Session["fname"] = p.FName;
                    Session["lname"] = p.LName;
                    Session["PID"] = p.Pid;

                    return RedirectToAction("Home", "Home");
                }
            }
            // This is checked only after no participant matched, so a participant registered with
            // these exact credentials signs in as a participant, not as admin.
            if (Email == "admin" && Password == "123")
            {
                Session["leagueAdmin"] = "login";
                return RedirectToAction("AdminHome", "AdminHome");
            }
            return RedirectToAction("Login", "Login");



        }


    }
}
