/*
 * Walks the templates folder of each row in [shop_template] and writes an HTML outline of its
 * subfolders and .htm files into Result. Each .htm file whose name does not start with an
 * underscore is handed to _pageTemplate.GetTemplate. Page_Load sets _templateId and _templateName
 * for each row before the folder walk, because GetFileList reads them for every file. GetDirList
 * recurses through subfolders, growing the shared _indent by one step on the way in and trimming
 * it on the way out.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using PRINELIN.Common;
using PRINELIN.Common.Enum;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Page
{
    public partial class Analyze : BaseAdminPage
    {
        protected string Result;

        private readonly PageTemplate _pageTemplate = new PageTemplate();

        private int _templateId = 0;

        private string _templateName = "";

        /// <summary>
        /// The indent: one step for each folder level.
        /// </summary>
        private string _indent = "";

        /// <summary>
        /// Rebuilds every template listed in the table and puts an HTML outline of their folders
        /// and .htm files into Result.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_5);
            if (IsPostBack) return;
            using (var dt = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_template]", 0, "[id], [name], [path]", "", "")).Tables[0])
            {
                if (dt.Rows.Count == 0) return;
                for (var i = 0; i < dt.Rows.Count; i++)
                {
                    _templateId = Convert.ToInt32(dt.Rows[i]["id"]);
                    _templateName = dt.Rows[i]["path"].ToString();
                    Result += string.Format("{0}.{1}<br />", dt.Rows[i]["id"], dt.Rows[i]["name"]);
                    var path = Server.MapPath(string.Format("{0}templates/{1}/", PRINELIN.Common.Config.SitePath, dt.Rows[i]["path"]));
                    // Subfolders are listed before the files at the template root, and the root
                    // files get an empty indent.
                    Result += GetDirList(path);
                    Result += GetFileList(path, "");
                }
            }
        }
        private string GetDirList(string dirName)
        {
            var b = new StringBuilder();
            var ds = Directory.GetDirectories(dirName);
            foreach (string d in ds)
            {
                _indent += "&nbsp;&nbsp;";
                b.AppendFormat("{1}{0}<br />", GetDirName(d), _indent);
                b.Append(GetFileList(d, _indent));
                b.Append(GetDirList(d));
                // Each step "&nbsp;&nbsp;" is 12 characters, so this removes exactly the step
                // added above. At depth 2 the indent is 24 characters and drops back to 12.
                _indent = _indent.Substring(12);
            }
            return b.ToString();
        }
        private string GetFileList(string dirPath, string indent)
        {
            var b = new StringBuilder();
            var fs = Directory.GetFiles(dirPath, "*.htm").Select(t => new FileInfo(t));
            foreach (var f in fs)
            {
                b.AppendFormat("{1}&nbsp;&nbsp;{0}<br />", f.Name, indent);
                if (f.Name.StartsWith("_")) continue;
                // Files inside a subfolder, where the indent is non-empty, are passed once with
                // the folder name and once without it. Root files only take the second call.
                if (indent != "")
                {
                    _pageTemplate.GetTemplate(PRINELIN.Common.Config.SitePath, _templateName, Utils.FileName(f.Name), GetDirName(dirPath), 1, _templateId);
                }
                _pageTemplate.GetTemplate(PRINELIN.Common.Config.SitePath, _templateName, Utils.FileName(f.Name), 1, _templateId);
            }
            return b.ToString();
        }

        private static string GetDirName(string dirPath)
        {
            // A trailing separator is removed first, so "a/b/" gives "b".
            dirPath = dirPath.TrimEnd(Path.DirectorySeparatorChar);
            // With no separator LastIndexOf gives -1, so the whole string is returned.
            return dirPath.Substring(dirPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
        }
    }
}
