using System;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Praktikum.Models.Data;
using Praktikum.Models.Data.Account;

namespace Praktikum
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // Areas are registered before the default route so their routes match first.
            AreaRegistration.RegisterAllAreas();

            RouteTable.Routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "lerning", action = "Index", id = UrlParameter.Optional }
            );

            using (Db db = new Db())
            {
                //при первом запуске создаются таблицы, преподаватель и студент
                if (db.Database.EnsureCreated())
                {
                    db.Users.Add(new UserDTO { Username = "admin", Password = "admin", Role = "Admin" });
                    db.Users.Add(new UserDTO { Username = "student", Password = "student", Role = "User", FirstName = "Иван", LastName = "Иванов", MiddleName = "Иванович" });
                    db.SaveChanges();
                }
            }
        }

        protected void Application_PostAuthenticateRequest(object sender, EventArgs e)
        {
            // Anonymous requests keep the default principal.
            if (User == null || !User.Identity.IsAuthenticated)
                return;

            using (Db db = new Db())
            {
                // This runs on every authenticated request. A name with no row gives an empty role
                // array, and duplicate names give several roles.
                string[] roles = db.Users.Where(x => x.Username == User.Identity.Name).Select(x => x.Role).ToArray();

                // Replacing the principal lets IsInRole and Authorize see the Role column.
                Context.User = new GenericPrincipal(User.Identity, roles);
            }
        }
    }
}
