/*
 * Renders whole HTML pages for errors and failures straight into the current HTTP response, then
 * ends that response, so each call should be the last output of a request. The error pages
 * HTML-encode every piece of text they show. The failure pages build the page in a StringBuilder
 * from a flat array of alternating link text and URL, then write it in one call. The success path
 * writes no page itself: it stores its array in a cookie as JSON and redirects to another page.
 */
namespace PRINELIN.Common
{
    using Newtonsoft.Json;
    using System;
    using System.Text;
    using System.Threading;
    using System.Web;

    internal class Message
    {
        /// <summary>
        /// Writes the exception's source, message, help link and full ToString() text, each
        /// HTML-encoded so that text like "&lt;b&gt;" shows as literal characters. A null ex throws
        /// NullReferenceException after the opening tags are already written.
        /// </summary>
        public static void ShowErrorPage(Exception ex)
        {
            HttpContext context = HttpContext.Current;
            context.Response.Write("<html>");
            context.Response.Write("<body style=\"font-size:10pt;\">");
            context.Response.Write("<font size=\"12pt\">V5Shop Error:</font><br><br>");
            context.Response.Write("<div name=\"errormessage\" style=\"width:95%; height:80%;border:1px;word-break:break-all\">");
            context.Response.Write("<B>Source:</B><br>");
            context.Response.Write(HttpUtility.HtmlEncode(ex.Source) + "<br><br>");
            context.Response.Write("<B>Message:</B><br>");
            context.Response.Write(HttpUtility.HtmlEncode(ex.Message) + "<br><br>");
            context.Response.Write("<B>Help URL:</B>" + HttpUtility.HtmlEncode(ex.HelpLink) + "<br><br>");
            context.Response.Write("<B>Information:</B><br>");
            context.Response.Write("<textarea name=\"errormessage\" style=\"width:95%; height:40%; word-break:break-all\">");
            context.Response.Write(HttpUtility.HtmlEncode(ex.ToString()));
            context.Response.Write("</textarea>");
            context.Response.Write("</div>");
            context.Response.Write("</html>");
            // Response.End raises ThreadAbortException here, which this method does not catch, so
            // code after the caller's call does not run.
            context.Response.End();
        }

        /// <summary>
        /// A shorter variant for a plain message: the whole text goes, encoded, into one textarea
        /// sized to nearly fill the page.
        /// </summary>
        public static void ShowErrorPage(string ErrMsg)
        {
            HttpContext current = HttpContext.Current;
            current.Response.Write("<html>");
            current.Response.Write("<body style=\"font-size:14px;\">");
            current.Response.Write("V5Shop Error:<br />");
            current.Response.Write("<textarea name=\"errormessage\" style=\"width:95%; height:95%; word-break:break-all\">");
            current.Response.Write(HttpUtility.HtmlEncode(ErrMsg));
            current.Response.Write("</textarea>");
            current.Response.Write("</body></html>");
            current.Response.End();
        }

        /// <summary>
        /// strarray is read as pairs: each even index is the link text and the next odd index is
        /// its URL. For example {"Back","list.aspx","Home","index.aspx"} yields two links.
        /// </summary>
        public static void ShowFail(string[] strarray)
        {
            StringBuilder builder = null;
            try
            {
                builder = new StringBuilder();
                builder.Append("<html><body>");
                builder.Append("<link href=\"css/css.css\" rel=\"stylesheet\" type=\"text/css\">");
                builder.Append("<link href=\"css/css_list.css\" rel=\"stylesheet\" type=\"text/css\">");
                builder.Append("<link href=\"css/control.css\" rel=\"stylesheet\" type=\"text/css\">");
                builder.Append("<div style=\"height:36px;; background:url(images/labelbg.gif)\">");
                builder.Append("<div style=\"float:left; padding:10px 20px; color:#000000; font-weight:bolder\">【 提示信息 】</div>");
                builder.Append("</div>");
                builder.Append("<div style=\"border-bottom:3px #f7f7f7 solid\"></div>");
                builder.Append("<div style=\"height:300px\">");
                builder.Append("<div style=\"float:left; background:url(images/img_fail.gif); width:310px; height:170px; margin:30px 0 0 30px\"></div>");
                builder.Append("<div style=\"float:left; background:url(images/img_bar.gif) left no-repeat; width:3px; height:170px; margin:30px 0\"></div>");
                builder.Append("<div style=\"float:left; width:160px !important; width:200px; height:130px !important; height:170px; padding:20px; font-size:14px; line-height:30px; margin:30px 0; text-align:left\"><strong>您现在可以：</strong><br />");
                // Steps by two. With an odd-length array, the last pass reads strarray[i + 1] past
                // the end and throws IndexOutOfRangeException, which the catch below does not
                // handle. An empty array gives the page with no links.
                for (int i = 0; i < strarray.Length; i += 2)
                {
                    builder.Append("&gt;　<a href=\"" + strarray[i + 1] + "\">" + strarray[i] + "</a><br />");
                }
                builder.Append("</div>");
                builder.Append("</div>");
                builder.Append("<div>");
                builder.Append("<div style=\"height:8px; background:url(images/bottombg.gif)\"><img src=\"images/bottombg.gif\" /></div>");
                builder.Append("<div style=\"padding:20px; color:#496985\">版权所有：示例软件公司<br>Copyright © 2008 By shop.example All Rights Reserved</div>");
                builder.Append("</div>");
                builder.Append("</body></html>");
                // The page is written in one Write only after the whole string is built, so an
                // exception while building writes none of this page.
                HttpContext.Current.Response.Write(builder.ToString());
                HttpContext.Current.Response.End();
            }
            catch (ThreadAbortException)
            {
            }
        }

        /// <summary>
        /// Builds the same page as the one-argument overload, but puts ErrorMsg above the link list
        /// and widens the text column from 160/200 to 260/300 pixels.
        /// </summary>
        public static void ShowFail(string[] strarray, string ErrorMsg)
        {
            StringBuilder builder = null;
            try
            {
                builder = new StringBuilder();
                builder.Append("<html><body>");
                builder.Append("<link href=\"css/css.css\" rel=\"stylesheet\" type=\"text/css\">");
                builder.Append("<link href=\"css/css_list.css\" rel=\"stylesheet\" type=\"text/css\">");
                builder.Append("<link href=\"css/control.css\" rel=\"stylesheet\" type=\"text/css\">");
                builder.Append("<div style=\"height:36px;; background:url(images/labelbg.gif)\">");
                builder.Append("<div style=\"float:left; padding:10px 20px; color:#000000; font-weight:bolder\">【 提示信息 】</div>");
                builder.Append("</div>");
                builder.Append("<div style=\"border-bottom:3px #f7f7f7 solid\"></div>");
                builder.Append("<div style=\"height:300px\">");
                builder.Append("<div style=\"float:left; background:url(images/img_fail.gif); width:310px; height:170px; margin:30px 0 0 30px\"></div>");
                builder.Append("<div style=\"float:left; background:url(images/img_bar.gif) left no-repeat; width:3px; height:170px; margin:30px 0\"></div>");
                // ErrorMsg is appended as given, so any markup in it is rendered.
                builder.Append("<div style=\"float:left; width:260px !important; width:300px; height:130px !important; height:170px; padding:20px; font-size:14px; line-height:30px; margin:30px 0; text-align:left\">" + ErrorMsg + "<br><strong>您现在可以：</strong><br />");
                for (int i = 0; i < strarray.Length; i += 2)
                {
                    builder.Append("&gt;　<a href=\"" + strarray[i + 1] + "\">" + strarray[i] + "</a><br />");
                }
                builder.Append("</div>");
                builder.Append("</div>");
                builder.Append("<div>");
                builder.Append("<div style=\"height:8px; background:url(images/bottombg.gif)\"><img src=\"images/bottombg.gif\" /></div>");
                builder.Append("<div style=\"padding:20px; color:#496985\">版权所有：示例软件公司<br>Copyright © 2008 By shop.example All Rights Reserved</div>");
                builder.Append("</div>");
                builder.Append("</body></html>");
                HttpContext.Current.Response.Write(builder.ToString());
                HttpContext.Current.Response.End();
            }
            catch (ThreadAbortException)
            {
            }
        }

        public static void ShowSuccess(string[] strarray)
        {
            // The count goes in the query string, e.g. four entries give "?cnt=4".
            string str = "?cnt=" + strarray.Length;
            // The array is serialized as a JSON array, e.g. ["Home","index.aspx"]. No expiry is
            // set, so this is a session cookie.
            HttpCookie cookie = new HttpCookie("ShowSuccessParam", JsonConvert.SerializeObject(strarray));
            HttpContext.Current.Response.Cookies.Add(cookie);
            // The cookie must be added before Redirect, because the redirect response is what
            // carries it to the browser. Redirect with only a URL also ends the response, and no
            // ThreadAbortException is caught here.
            HttpContext.Current.Response.Redirect("ShowSuccess.aspx" + str);
        }
    }
}
