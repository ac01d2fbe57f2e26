<%@ Application Language="C#" %>
<%@ Import Namespace="System.Web.Mvc" %>
<%@ Import Namespace="System.Web.Routing" %>
<script runat="server">
    // Books: the routes that HomeController's links use (each with a trailing slash), and the
    // filter that renders an exception with the Error view.
    void Application_Start()
    {
        GlobalFilters.Filters.Add(new PRINELIN.Common.CustomHandlerErrorAttribute());

        RouteCollection routes = RouteTable.Routes;
        routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
        routes.MapRoute("Category", "Home/Category/{id}/{page}",
            new { controller = "Home", action = "Category", page = 1 });
        routes.MapRoute("Search", "Home/Search/{key}/{page}",
            new { controller = "Home", action = "Search", page = 1 });
        routes.MapRoute("Chapter", "Home/Chapter/{id}/{cid}",
            new { controller = "Home", action = "Chapter" });
        routes.MapRoute("Default", "{controller}/{action}/{id}",
            new { controller = "Home", action = "Index", id = UrlParameter.Optional });
    }
</script>
