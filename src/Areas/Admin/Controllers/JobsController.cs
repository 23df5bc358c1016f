/*
 * Lets an admin list, add, edit and delete jobs, with the list ordered by each job's Sort number.
 * Each action opens its own Db context in a using block and copies data between the JobsDTO entity
 * and the JobsVM view model. The context is disposed before the action returns. Adding and editing
 * reject a blank title and reject a Sort number that another job already holds. Successful posts
 * set TempData["SM"] and then redirect, so the message is carried to the next request.
 */
using System.Linq;
using System.Web.Mvc;
using Praktikum.Models.ViewModels.Jobs;
using System.Collections.Generic;
using Praktikum.Models.Data;

namespace Praktikum.Areas.Admin.Controllers
{
    [Authorize(Roles = "Admin")]
    public class JobsController : Controller
    {
        // GET: Admin/Jobs
        public ActionResult Index()
        {
           List<JobsVM> jobsVMList;

            using (Db db = new Db())
            {

                // ToArray loads every job first, so OrderBy and the JobsVM constructor run in
                // memory rather than inside the database query.
                jobsVMList = db.Jobs.ToArray().OrderBy(x => x.Sort).Select(x => new JobsVM(x)).ToList();
            }

            return View(jobsVMList);
        }


        [HttpGet]
        public ActionResult AddJob() {
            return View();
        }

        [HttpPost]
        public ActionResult AddJob(JobsVM model)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            using (Db db = new Db()) 
            {
                JobsDTO dto = new JobsDTO();
                // Rejects null, empty or whitespace-only titles even after ModelState passes. The
                // error has an empty key, so it shows as a model-level error.
                if (string.IsNullOrWhiteSpace(model.Title))
                {
                    ModelState.AddModelError("", "Название пустое");
                    return View(model);
                }
                // Sort numbers stay unique across jobs. If any job already has Sort 3, adding a
                // new job with Sort 3 redisplays the form with an error.
                if (db.Jobs.Any(x => x.Sort == model.Sort))
                {
                    ModelState.AddModelError("", "Порядковый номер занят");
                    return View(model);
                }

                
                dto.Title = model.Title;
                dto.Sort = model.Sort;


                db.Jobs.Add(dto);
                db.SaveChanges();
            }


            TempData["SM"] = "Вы добавили новую работу, не забудьте заполнить ее заданиями!";

            return RedirectToAction("Index");
        }

        [HttpGet]
        public ActionResult EditJob(int id) 
        {
            JobsVM model;

            using (Db db = new Db())
            {
                JobsDTO dto = db.Jobs.Find(id);

                // Find returns null for an unknown id, and the action then answers with plain text
                // instead of a view.
                if (dto == null)
                {
                    return Content("Данной работы не существует");
                }

                model = new JobsVM(dto);
            
            }

            return View(model);
        }

        [HttpPost]
        public ActionResult EditJob(JobsVM model) 
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            using (Db db = new Db())
            {
                int id = model.Id;
                int sort = model.Sort;

                JobsDTO dto = db.Jobs.Find(id);

                if (dto == null)
                {
                    return Content("Данной работы не существует");
                }

                if (string.IsNullOrWhiteSpace(model.Title))
                {
                    ModelState.AddModelError("", "Название пустое");
                    return View(model);
                }

                // The uniqueness check runs only when the Sort number changes, so a job saved with
                // its own number (3 to 3) doesn't collide with itself. Changing 3 to 4 fails if
                // another job already has 4.
                if (dto.Sort != sort)
                {
                    if (db.Jobs.Any(x => x.Sort == model.Sort))
                    {
                        ModelState.AddModelError("", "Порядковый номер занят");
                        return View(model);
                    }
                }

                // dto was loaded by this context, so setting its properties and calling
                // SaveChanges updates the existing row without needing an Add.
                dto.Title = model.Title;
                dto.Sort = model.Sort;

                db.SaveChanges();
            }

            TempData["SM"] = "Успешно!";

            // Redirects to the GET EditJob action instead of rendering a view, so the TempData
            // message is read on the following request.
            return RedirectToAction("EditJob");
        }

        [HttpGet]
        public ActionResult DeleteJob(int id) 
        {
            using (Db db = new Db())
            {
                JobsDTO dto = db.Jobs.Find(id);

                if (dto == null)
                {
                    return Content("Данной работы не существует");
                }

                // Remove only marks the job for deletion. The row goes when SaveChanges runs.
                db.Jobs.Remove(dto);

                db.SaveChanges();
            }


            return RedirectToAction("Index");
        }
    }
}
