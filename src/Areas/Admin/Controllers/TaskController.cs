/*
 * Lets an admin list, add, edit and delete tasks, each of which belongs to a job through its
 * JobId. Adding and editing copy JobId, Title, Body and File from TaskVM into a TaskDTO. Both
 * reject a blank title and a JobId that matches no row in Jobs. As in the jobs controller, each
 * action uses its own Db context, and successful posts set TempData["SM"] before redirecting.
 */
using System.Linq;
using System.Web.Mvc;
using Praktikum.Models.ViewModels.Task;
using System.Collections.Generic;
using Praktikum.Models.Data;

namespace Praktikum.Areas.Admin.Controllers
{
    [Authorize(Roles = "Admin")]
    public class TaskController : Controller
    {
        // GET: Admin/Task
        public ActionResult Index()
        {
            List<TaskVM> taskVMList;
           
            using (Db db = new Db())
            {

                // ToArray loads every task before TaskVM is built in memory. No ordering is
                // applied, so the list follows whatever order the database returns.
                taskVMList = db.Tasks.ToArray().Select(x => new TaskVM(x)).ToList();
            }

            return View(taskVMList);
        }

        
        [HttpGet]
        public ActionResult AddTask()
        {
            return View();
        }

        [HttpPost]
        public ActionResult AddTask(TaskVM model)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            using (Db db = new Db())
            {
                // The DTO is created before validation, but it is only added to the context once
                // both checks below pass.
                Models.Data.Task.TaskDTO dto = new Models.Data.Task.TaskDTO();
                if (string.IsNullOrWhiteSpace(model.Title))
                {
                    ModelState.AddModelError("", "Название пустое");
                    return View(model);
                }

                #region Тут проверка существует ли JobId
                //если JobId такого не существует, то выводится ошибка
                if (!db.Jobs.Any(x => x.Id == model.JobId))
                {
                    // A task must point at an existing job. For example, JobId 99 is refused when
                    // there is no job with Id 99.
                    ModelState.AddModelError("", "Такого JobId не существует");
                    return View(model);
                }
                #endregion



                dto.JobId = model.JobId;
                dto.Title = model.Title;
                dto.Body = model.Body;
                // File is only the string from the form; no file is written to disk here. The
                // column accepts at most 128 characters.
                dto.File = model.File;


                db.Tasks.Add(dto);
                db.SaveChanges();
            }


            TempData["SM"] = "Задание добавлено!";

            return RedirectToAction("Index");
        }


        [HttpGet]
        public ActionResult EditTask(int id)
        {
            TaskVM model;

            using (Db db = new Db())
            {
                // Find looks the task up by key. A null result means no such id and produces a
                // plain-text reply.
                Models.Data.Task.TaskDTO dto = db.Tasks.Find(id);

                if (dto == null)
                {
                    return Content("Данного задания не существует");
                }

                model = new TaskVM(dto);

            }

            return View(model);
        }

        [HttpPost]
        public ActionResult EditTask(TaskVM model)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            using (Db db = new Db())
            {
                int id = model.Id;
                int jobId = model.JobId;

                Models.Data.Task.TaskDTO dto = db.Tasks.Find(id);

                if (dto == null)
                {
                    return Content("Данного задания не существует");
                }

                if (string.IsNullOrWhiteSpace(model.Title))
                {
                    ModelState.AddModelError("", "Название пустое");
                    return View(model);
                }

                // The job check runs only when JobId changes, so a task that keeps its job skips a
                // query. Moving a task from job 1 to job 5 requires job 5 to exist.
                if (dto.JobId != jobId)
                {
                    #region Тут проверка существует ли JobId
                    //если JobId такого не существует, то выводится ошибка
                    if (!db.Jobs.Any(x => x.Id == model.JobId))
                    {
                        ModelState.AddModelError("", "Такого JobId не существует");
                        return View(model);
                    }
                    #endregion
                }

                // All four fields are overwritten from the form, so a null File in the model also
                // becomes null in the stored task.
                dto.JobId = model.JobId;
                dto.Title = model.Title;
                dto.Body = model.Body;
                dto.File = model.File;

                db.SaveChanges();
            }

            TempData["SM"] = "Успешно!";

            // Redirects to the GET EditTask action so the TempData message is shown on the next
            // request.
            return RedirectToAction("EditTask");
        }

        [HttpGet]
        public ActionResult DeleteTask(int id) 
        {
            using (Db db = new Db())
            {
                Models.Data.Task.TaskDTO dto = db.Tasks.Find(id);

                if (dto == null)
                {
                    return Content("Данного задания не существует");
                }

                // Only the task row is deleted on SaveChanges; nothing on disk is touched.
                db.Tasks.Remove(dto);

                db.SaveChanges();
            }


            return RedirectToAction("Index");
        }
    }
}
