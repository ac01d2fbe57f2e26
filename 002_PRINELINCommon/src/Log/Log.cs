/*
 * Appends timestamped entries to a per-day file under the site's /log/ folder through one lazily
 * created shared instance; write failures go into the current response instead of being thrown.
 */
using System;
using System.IO;
using System.Web;

namespace PRINELIN.Common.Log
{
    public class Log : ILog
    {
        private static Log _instance;

        private string _path;

        private Log()
        {
            _path = Utils.MapPath("/log/");
        }

        public static Log GetInstance()
        {
            return _instance ?? (_instance = new Log());
        }

        public void WriteToLog(Exception ex)
        {
            // The exception's string form adds its type and stack trace after the message.
            WriteToLog(ex.Message + " - " + ex);
        }

        public void WriteToLog(string content)
        {
            try
            {
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
                // The backslash is saved into the shared path, so it is added only once.
                if(!_path.EndsWith("\\"))
                     _path = _path + "\\";
                // Naming by yyyy-MM-dd means all entries of one day share a file.
                StreamWriter sw = File.AppendText(_path +DateTime.Now.ToString("yyyy-MM-dd") +".log");

                sw.WriteLine(DateTime.Now + "\t" + content + "\n\n");
                sw.WriteLine();
                sw.Close();
            }
            catch (Exception ex)
            {
                // A failed write is shown in the response instead of thrown, when there is a current
                // request.
                if (HttpContext.Current != null)
                    HttpContext.Current.Response.Write("Err: " + ex.Message + ";" + "<br />" + ex);

            }
        }
    }
}
