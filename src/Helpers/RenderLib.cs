/*
 * Renders a named partial view with a model to a string, so the markup can travel inside another
 * response such as JSON.
 */
using System.IO;
using System.Web.Mvc;

namespace AddressBook_mvc3_jQuery.Helpers
{
    public static class RenderLib
    {
        public static string RenderPartialView(Controller controller, string viewName, object model)
        {
            // Overwrites the controller's model, which the ViewContext below hands to the view.
            controller.ViewData.Model = model;
            using (StringWriter sw = new StringWriter())
            {
                ViewEngineResult result = ViewEngines.Engines.FindPartialView(controller.ControllerContext, viewName);
                result.View.Render(new ViewContext(controller.ControllerContext, result.View, controller.ViewData, controller.TempData, sw), sw);
                return sw.ToString();
            }
        }
    }
}
