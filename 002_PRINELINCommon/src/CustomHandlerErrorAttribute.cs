/*
 * Turns an exception not yet handled by another filter into the "Error" view, with the exception
 * itself as the view's model.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace PRINELIN.Common
{ 
    public class CustomHandlerErrorAttribute : HandleErrorAttribute
    {
        public override void OnException(ExceptionContext filterContext)
        {
            if (filterContext.ExceptionHandled)
                return;

            filterContext.Controller.ViewData.Model = filterContext.Exception;
            filterContext.Result = new ViewResult
            {
                ViewName = "Error",
                ViewData = filterContext.Controller.ViewData,
            };
            // Marking it handled stops the exception from propagating past this filter.
            filterContext.ExceptionHandled = true;
        }
    }
}
