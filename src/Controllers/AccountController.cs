using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using Praktikum.Models.Data;
using Praktikum.Models.Data.Account;

namespace Praktikum.Controllers
{
    public class AccountController : Controller
    {
        [HttpGet]
        public ActionResult Login()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Login(string username, string password)
        {
            UserDTO dto;

            using (Db db = new Db())
            {
                // Both username and password must equal the stored values exactly; no matching row
                // leaves dto null.
                dto = db.Users.FirstOrDefault(x => x.Username == username && x.Password == password);
            }

            if (dto == null)
            {
                ModelState.AddModelError("", "Неверное имя пользователя или пароль");
                return View();
            }

            // Passing false issues a session cookie that is not kept after the browser closes.
            FormsAuthentication.SetAuthCookie(dto.Username, false);

            // Role is compared case-sensitively; any other value goes to the default page.
            if (dto.Role == "Admin")
                return RedirectToAction("Index", "Dashboard", new { area = "Admin" });

            return RedirectToAction("Index", "lerning");
        }
    }
}
