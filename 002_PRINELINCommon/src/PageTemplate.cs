/*
 * Builds an .aspx page from an .htm template. GetTemplate resolves both paths through
 * Utils.MapPath and reads the template as UTF-8. Expand then replaces include directives with the
 * text of the named files, recursing up to a fixed depth. GetTemplate writes the result under the
 * site path, keeping the same subfolder and name, and returns the written path. It returns an
 * empty string when the template file is absent.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace PRINELIN.Common
{
    /// <summary>
    /// 模板生成：把templates/{模板目录}/[{子目录}/]{名称}.htm生成为站点的[{子目录}/]{名称}.aspx，
    /// 模板中的&lt;!--#include file="_x.htm"--&gt;替换为同目录下的局部模板
    /// </summary>
    public class PageTemplate
    {
        /// <summary>
        /// 局部模板最多嵌套的层数
        /// </summary>
        private const int MaxNest = 5;

        /// <summary>
        /// Matches &lt;!-- #include file="..." --&gt; in any letter case with flexible whitespace,
        /// and captures the quoted name in the file group.
        /// </summary>
        private static readonly Regex Include = new Regex(@"<!--\s*#include\s+file=""(?<file>[^""]+)""\s*-->", RegexOptions.IgnoreCase);

        public string GetTemplate(string sitePath, string skinName, string templateName, int nest, int templateId)
        {
            // This overload is for templates at the skin root: an empty subDir puts no folder
            // segment into either path.
            return GetTemplate(sitePath, skinName, templateName, "", nest, templateId);
        }

        /// <summary>
        /// 生成页面，返回生成的页面路径；模板不存在时不生成，返回空串
        /// </summary>
        public string GetTemplate(string sitePath, string skinName, string templateName, string subDir, int nest, int templateId)
        {
            // For subDir "user", dir becomes "user/", so templates/{skin}/user/login.htm under
            // sitePath produces user/login.aspx under sitePath, without the skin folder.
            string dir = subDir == "" ? "" : subDir + "/";
            string templatePath = Utils.MapPath(string.Format("{0}templates/{1}/{2}{3}.htm", sitePath, skinName, dir, templateName));
            if (!File.Exists(templatePath)) return "";

            // Include names resolve against the folder of the top template file itself.
            string content = Expand(File.ReadAllText(templatePath, Encoding.UTF8), Path.GetDirectoryName(templatePath), nest);
            string pagePath = Utils.MapPath(string.Format("{0}{1}{2}.aspx", sitePath, dir, templateName));
            // The output folder is created first so that a new subDir does not make WriteAllText
            // fail. The call does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(pagePath));
            File.WriteAllText(pagePath, content, Encoding.UTF8);
            return pagePath;
        }

        private static string Expand(string content, string dir, int nest)
        {
            // If the caller passes nest 0, included text is expanded through nest 5. A file
            // reached at nest 6 is inserted with its own include directives left as literal text.
            if (nest > MaxNest) return content;
            return Include.Replace(content, m =>
            {
                string path = Path.Combine(dir, m.Groups["file"].Value);
                // Nested includes are passed the same dir, so every include name resolves against
                // the template folder. A file that does not exist is replaced by nothing.
                return File.Exists(path) ? Expand(File.ReadAllText(path, Encoding.UTF8), dir, nest + 1) : "";
            });
        }
    }
}
