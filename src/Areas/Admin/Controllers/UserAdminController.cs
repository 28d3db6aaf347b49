/*
 * Lets one administrator account list, edit and delete site members through IUserService, which
 * the parameterless constructor creates directly. Both Edit and Delete fetch the user by id again
 * before acting. When that user is gone, they send the admin back to the list or show an error.
 */
using LANRENEX.Models;
using LANRENEX.Services.Interfaces;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace LANRENEX.Areas.Admin.Controllers
{
    [Authorize(Users="admin@portal.example")]
    public class UserAdminController : Controller
    {
        //
        // GET: /Admin/UserAdmin/
        private IUserService _service { get; set; }

        public UserAdminController()
        {
            this._service = new LANRENEX.Services.UserService();
        }

        public ActionResult Index()
        {
            IList<ApplicationUser> users = this._service.GetAll();

            return View(users);
        }


        // Edit user
        [HttpGet]
        public ActionResult Edit(string id)
        {
            var user = this._service.GetById(id);

            if (user == null)
            {
                return RedirectToAction("Index");
            }

            return View(user);
        }

        [HttpPost]
        public ActionResult Edit(ApplicationUser model)
        {
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            // server side validation
            var user = this._service.GetById(model.Id);

            // The id comes from the posted form, so the user may have been deleted since the page
            // loaded; the error is tied to the UserName field.
            if (user == null)
            {
                ModelState.AddModelError("UserName", "No user with such Id");
                return View(model);
            }

            // Only these six profile fields are copied onto the stored entity; any other posted
            // value, such as UserName, is ignored.
            user.FirstName = model.FirstName;
            user.LastName = model.LastName;
            user.Email = model.Email;
            user.PhoneNumber = model.PhoneNumber;
            user.ChildName = model.ChildName;
            user.Province = model.Province;
            this._service.Update(user);

            return View(model);
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Delete(string id)
        {
            var user = this._service.GetById(id);

            // check if user exists in DB
            if (user == null || user.UserName == "admin@portal.example")
            {
                return RedirectToAction("Index");
            }

            this._service.Delete(id);

            return RedirectToAction("Index");

        }

	}
}
