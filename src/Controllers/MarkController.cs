/*
 * Shows the signed-in user their own marks. The user's Id is found by matching the identity name
 * against Username, and then every mark carrying that UserId is listed.
 */
using Praktikum.Models.Data;
using Praktikum.Models.Data.Account;
using Praktikum.Models.Data.Marks;
using Praktikum.Models.ViewModels.Marks;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Praktikum.Controllers
{
    [Authorize(Roles = "User")]
    public class MarkController : Controller
    {
        [HttpGet]
        public ActionResult Index()
        {
            string userName = User.Identity.Name;
            int id;

            
            using (Db daBase = new Db())
            {
                UserDTO dto = daBase.Users.FirstOrDefault(x => x.Username == userName);

                id = dto.Id;
            }

            List<MarksVM> marksVMList;
            using (Db db = new Db())
            {
                // ToArray loads the whole Marks table before Where filters it in memory. A null
                // UserId never equals the int id, so such rows are dropped.
                marksVMList = db.Marks.ToArray().Where(x => x.UserId == id).Select(x => new MarksVM(x)).ToList();
            }
            return View(marksVMList);
        }
    }
}
