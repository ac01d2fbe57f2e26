/*
 * Serves an admin file browser confined to the folder named by the FilesPath setting: it lists one
 * folder and, on a posted action, deletes entries, creates a subfolder or saves an upload there.
 * Page_Load checks the target query value, resolves the requested folder into current and its up
 * link into parent, dispatches the action, then fills the listing. UpLoad, Delete and Create all
 * build their paths from current, so they only work after Page_Load has set it. IsInFilesPath is
 * the shared containment test for the requested folder, each entry to delete and each new folder.
 * BindFileList fills dt, the three counters and Repeater1.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using System.Text.RegularExpressions;

using PRINELIN.Common;

namespace PRINELIN.Web.Admin.FileManager
{
    public class Default : BaseAdminPage
    {
        /// <summary>
        /// Virtual path of the listed folder, ending in "/" once Page_Load has run; every action
        /// appends a name to it.
        /// </summary>
        protected string current = "";
        /// <summary>
        /// Virtual path for the up link, never above the configured root.
        /// </summary>
        protected string parent = "";
        /// <summary>
        /// Only its presence is checked here; an empty value ends the response before any path is
        /// mapped.
        /// </summary>
        protected string Totarget = "";
        protected DataTable dt;
        /// <summary>
        /// DirCount, FileCount and SizeTotal start at zero and are only added to by BindFileList;
        /// SizeTotal sums the bytes of files directly in the folder, and subfolders add nothing.
        /// </summary>
        protected int DirCount;
        protected int FileCount;
        protected long SizeTotal;

        protected HtmlForm form1;
        protected HtmlInputFile fileup;
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Totarget = RequestHelper.QueryString("target");
            if (string.IsNullOrEmpty(Totarget))
            {
                Response.Write("Err, Target is null.");
                Response.End();
            }
            else
            {
                current = Common.RequestHelper.QueryString("path");
                // No path query value means the listing starts at the configured root.
                if (string.IsNullOrEmpty(current)) current = Utils.GetConfigString("FilesPath");
                // A separator is appended before the check so that the root folder itself passes
                // IsInFilesPath, which a bare root path would fail.
                string CurrentPath = Server.MapPath(current);
                // A mapped path outside the mapped root resets current, CurrentPath and dir to the
                // root.
                if (!IsInFilesPath(CurrentPath + Path.DirectorySeparatorChar))
                {
                    current = Utils.GetConfigString("FilesPath");
                    CurrentPath = Server.MapPath(current);
                }
                // The trailing slash makes current + name a child path: "/files/a" becomes
                // "/files/a/", so Create with "b" maps "/files/a/b".
                if (!current.EndsWith("/")) current += "/";
                // Parent starts as current, so a folder with no parent keeps the up link on
                // itself.
                parent = current;
                DirectoryInfo dir = new DirectoryInfo(CurrentPath);
                // Example with FilesPath "/files" mapped to D:\site\files and current
                // "/files/a/b/": the parent D:\site\files\a contains the root, the root prefix is
                // cut to leave "\a", and parent becomes "/files/a". At the root, the parent
                // D:\site does not contain the root path, so parent is the root.
                if (dir.Parent != null)
                {
                    // A parent outside the root links back to the root.
                    if (dir.Parent.FullName.ToLower().IndexOf(Server.MapPath(Utils.GetConfigString("FilesPath")).ToLower()) == -1)
                        parent = Utils.GetConfigString("FilesPath");
                    else
                        parent = Utils.GetConfigString("FilesPath") +
                            dir.Parent.FullName.Substring(Server.MapPath(Utils.GetConfigString("FilesPath")).Length).Replace("\\", "/");
                }
                // Actions run before BindFileList so the listing reflects the folder after the change;
                // unknown actions are ignored.
                string action = RequestHelper.FormString("action");
                if (!string.IsNullOrEmpty(action))
                {
                    // Lowercasing lets "Delete" or "UPLOAD" match as well.
                    switch (action.ToLower())
                    {
                        case "delete":
                            Delete();
                            break;
                        case "create":
                            Create();
                            break;
                        case "upload":
                            UpLoad();
                            break;
                    }
                }
                BindFileList(dir);
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        private void UpLoad()
        {
            HttpPostedFile file = fileup.PostedFile;
            // ContentLength is 0 when no file was sent, which the size test below rejects.
            int filelength = file.ContentLength;

            //如文件大小大于0且不超过上传限制则进行上传操作   
            if ((filelength > 0) && (filelength <= Utils.GetConfigInt("UploadLimit")))
            {
                // The same ext is appended directly to every saved name below, so FileAllowed
                // entries must match its exact form, including case, since Array.IndexOf compares
                // strings ordinally.
                string ext = Utils.FileExt(file.FileName);
                // The extension must be one whole entry of the "|"-separated list.
                if (Array.IndexOf(Utils.GetConfigString("FileAllowed").Split('|'), ext) == -1)
                {
                    Utils.ShowInfo("不支持的文件类型！", 1, "about:blank");
                    return;
                }
                string pathReal = Server.MapPath(current);
                // Without a trailing separator the file name would be glued onto the folder name
                // instead of going inside it.
                if (!pathReal.EndsWith("\\") && !pathReal.EndsWith("/")) pathReal = pathReal + "\\";
                Utils.FolderCreate(pathReal, false);

                // The name is the time of day only, e.g. 14:03:07.1234 gives "1403071234"; in the
                // upload branch the dated folder keeps different days apart.
                string fileName = System.DateTime.Now.ToString("HHmmssffff");
                if (string.IsNullOrEmpty(fileName))
                {
                    Utils.ShowInfo("请正确选择文件！", 1, "about:blank");
                    return;
                }

                // Only uploads into a folder other than the root and not inside an "upload" folder are saved as-is;
                // everything else goes to the dated upload folder with thumbnails.
                if (pathReal.ToLower() != Utils.MapPath(Common.Config.FilesPath).ToLower()
                    && pathReal.ToLower().IndexOf("upload" + Path.DirectorySeparatorChar) == -1)
                {
                    // A rename value of 0, which is also the default when the field is absent,
                    // replaces the timestamp with the name from the client file.
                    if (RequestHelper.FormInt("rename", 0) == 0) fileName = Utils.FileName(file.FileName);
                    file.SaveAs(pathReal + fileName + ext);
                }
                else
                {
                    // The target becomes upload/<year>/<month><day>/ under the root, whatever
                    // folder was being browsed.
                    pathReal = Utils.MapPath(Common.Config.FilesPath + "upload/" + System.DateTime.Now.ToString("yyyy/MMdd/"));
                    if (!pathReal.EndsWith("\\") && !pathReal.EndsWith("/")) pathReal = pathReal + "\\";
                    // The original is kept under temp\ as the source for every thumbnail size.
                    Utils.FolderCreate(pathReal + "temp\\", false);

                    file.SaveAs(pathReal + "temp\\" + fileName + ext);
                    // Each "|"-separated ThumbSize entry must have at least four ","-separated
                    // parts, with parts 0, 1 and 3 numeric, or the indexing and int.Parse calls
                    // below throw. Example: "200,150,<s>,1" passes 200 and 150 to ImageThumbnail,
                    // writes temp/<name>_200<ext>, adds the WaterText watermark into
                    // 200/<name>.jpg and deletes the intermediate file.
                    string[] thumbSizes = Utils.GetConfigString("ThumbSize").Split(new char[] { '|' });
                    foreach (string[] size in thumbSizes.Select(t => t.Split(new char[] { ',' })))
                    {
                        // The first number is also the name of the subfolder that holds that size.
                        Utils.FolderCreate(pathReal + size[0], false);
                        // Part 3 selects the output: 0 for no watermark, 1 for the WaterText text
                        // and any other number for the WaterPath image.
                        if (int.Parse(size[3]) == 0)
                        {
                            // Without a watermark the thumbnail goes straight to
                            // "<width>/<name>.jpg".
                            Utils.ImageThumbnail(string.Format("{0}temp/{1}{2}", pathReal, fileName, ext),
                                string.Format("{0}{1}/{2}.jpg", pathReal, size[0], fileName), int.Parse(size[0]), int.Parse(size[1]), size[2]);
                        }
                        else
                        {
                            // Watermarked sizes go through an intermediate file named
                            // <name>_<width><ext> in temp.
                            Utils.ImageThumbnail(string.Format("{0}temp/{1}{2}", pathReal, fileName, ext),
                                string.Format("{0}temp/{1}_{2}{3}", pathReal, fileName, size[0], ext), int.Parse(size[0]), int.Parse(size[1]), size[2]);

                            if (int.Parse(size[3]) == 1)
                            {
                                Utils.ImageAddWater(string.Format("{0}temp/{1}_{2}{3}", pathReal, fileName, size[0], ext),
                                    string.Format("{0}{1}/{2}.jpg", pathReal, size[0], fileName),
                                    4, Utils.GetConfigString("WaterText"), 80, "Verdana", 12);
                            }
                            else
                            {
                                Utils.ImageAddWater(string.Format("{0}temp/{1}_{2}{3}", pathReal, fileName, size[0], ext),
                                    string.Format("{0}{1}/{2}.jpg", pathReal, size[0], fileName), 4,
                                    Utils.GetConfigString("WaterPath"), 80, 80);
                            }

                            // Only the intermediate file is removed here; the original in temp
                            // stays.
                            Utils.FileDelete(string.Format("{0}temp/{1}_{2}{3}", pathReal, fileName, size[0], ext), false);
                        }
                    }
                }
                Utils.ShowInfo("文件上传成功！", 5, "");

            }
            else
            {
                // Reached when no file was sent or its length exceeds the UploadLimit setting.
                Utils.ShowInfo("没有选择文件或是文件大小超出（2M）限制！", 1, "about:blank");
            }
        }

        /// <summary>
        /// Takes comma-separated names relative to current from the "file" and "folder" form
        /// values, handles each on its own and reports every outcome in one message whose lines are
        /// separated by a literal backslash-n pair.
        /// </summary>
        private void Delete()
        {
            string result = "";
            string delFiles = RequestHelper.FormString("file");
            if (!string.IsNullOrEmpty(delFiles))
            {
                string[] rows = delFiles.Split(',');
                foreach (string file in rows)
                {
                    string filePath = Server.MapPath(current + file);
                    // A name that leaves the root, e.g. "../x", is reported as failed and the rest
                    // are still processed.
                    if (!IsInFilesPath(filePath))
                    {
                        result += "文件“" + file + "”删除失败！\\n";
                        continue;
                    }
                    File.Delete(filePath);
                    result += "文件“" + file + "”删除成功！\\n";
                }
            }
            string delFolders = RequestHelper.FormString("folder");
            if (!string.IsNullOrEmpty(delFolders))
            {
                string[] rows = delFolders.Split(',');
                foreach (string file in rows)
                {
                    string folderPath = Server.MapPath(current + file);
                    // Only existing, empty folders inside the root are removed; a non-empty folder
                    // is reported instead of being passed to Directory.Delete, which would throw
                    // for it.
                    if (!IsInFilesPath(folderPath) || !Directory.Exists(folderPath))
                    {
                        result += "文件夹“" + file + "”删除失败！\\n";
                    }
                    else if (Directory.GetFiles(folderPath).Length > 0
                        || Directory.GetDirectories(folderPath).Length > 0)
                    {
                        result += "文件夹“" + file + "”不为空，删除失败！\\n";
                    }
                    else
                    {
                        Directory.Delete(folderPath);
                        result += "文件夹“" + file + "”删除成功！\\n";
                    }
                }
            }
            // When neither form value is present, the message is empty.
            Utils.ShowInfo(result, 5, "");
        }

        private void Create()
        {
            string name = RequestHelper.FormString("name");
            if (string.IsNullOrEmpty(name))
            {
                Utils.ShowInfo("请输入要创建的目录名称...", 1, "about:blank");
            }
            else
            {
                // Rejects "/", colon, "*", "?", comma, double quote, angle brackets, "|" and
                // whitespace. A backslash is not in the set, so the root check after it still
                // matters.
                Regex r = new Regex(@"^[^/\:*\?,\"",\<\>|\s]+$");
                // The root check catches names the pattern allows, such as "..", which maps above
                // current.
                if (!r.IsMatch(name) || !IsInFilesPath(Server.MapPath(current + name)))
                {
                    Utils.ShowInfo("文件夹名称格式错误！", 1, "about:blank");
                }
                else if (Directory.Exists(Server.MapPath(current + name)))
                {
                    Utils.ShowInfo("文件夹已经存在，不能创建", 1, "about:blank");
                }
                else
                {
                    // Reached only after the name, containment and existence checks all pass.
                    Directory.CreateDirectory(Server.MapPath(current + name));
                    Utils.ShowInfo("文件夹创建成功！", 5, "");
                }
            }
        }

        /// <summary>
        /// Normalizes both paths and returns true only for paths strictly below the configured
        /// root, ignoring case. Example with root D:\site\files: the base is "D:\site\files\";
        /// "D:\site\files\a\..\b" resolves to D:\site\files\b and passes, while
        /// "D:\site\files\..\x" resolves to D:\site\x and fails.
        /// </summary>
        private bool IsInFilesPath(string fullPath)
        {
            // GetFullPath resolves "..". The trailing separator stops a sibling such as "files2"
            // from matching root "files"; the root itself does not pass.
            string basePath = Path.GetFullPath(Server.MapPath(Utils.GetConfigString("FilesPath"))).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(fullPath);
            return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lists the direct subfolders (Type 0, Length 0) and files (Type 1) of one folder into dt,
        /// then binds Repeater1 to a copy sorted by creation time.
        /// </summary>
        private void BindFileList(DirectoryInfo currentDir)
        {
            dt = new DataTable();
            dt.Columns.Add(new DataColumn("Name", typeof(string)));
            dt.Columns.Add(new DataColumn("Length", typeof(double)));
            dt.Columns.Add(new DataColumn("CreationTime", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("LastWriteTime", typeof(DateTime)));
            dt.Columns.Add(new DataColumn("FullName", typeof(string)));
            dt.Columns.Add(new DataColumn("Extension", typeof(string)));
            dt.Columns.Add(new DataColumn("Type", typeof(int)));

            if (!currentDir.Exists)
            {
                // For a missing folder dt stays empty, the counters stay at zero and Repeater1 is
                // not bound.
                return;
            }

            try
            {
                DirectoryInfo[] dirs = currentDir.GetDirectories();
                FileInfo[] files = currentDir.GetFiles();

                foreach (DirectoryInfo dir in dirs)
                {
                    DataRow r = dt.NewRow();
                    r["Name"] = dir.Name;
                    r["Length"] = 0;
                    r["CreationTime"] = dir.CreationTime;
                    r["LastWriteTime"] = dir.LastWriteTime;
                    r["FullName"] = dir.FullName;
                    r["Extension"] = "";
                    r["Type"] = 0;
                    dt.Rows.Add(r);
                    DirCount += 1;
                }

                foreach (FileInfo file in files)
                {
                    DataRow r = dt.NewRow();
                    r["Name"] = file.Name;
                    r["Length"] = file.Length;
                    // The times are stored as strings, which the DateTime column parses back, so
                    // fractions of a second are lost.
                    r["CreationTime"] = file.CreationTime.ToString();
                    r["LastWriteTime"] = file.LastWriteTime.ToString();
                    r["FullName"] = file.FullName;
                    r["Extension"] = file.Extension;
                    r["Type"] = 1;
                    dt.Rows.Add(r);
                    this.FileCount += 1;
                    this.SizeTotal += file.Length;
                }

                DataView dv = new DataView(dt);
                // Folders and files are interleaved by creation time, newest first, not grouped by
                // Type.
                dv.Sort = "CreationTime DESC";
                Repeater1.DataSource = dv.ToTable();
                Repeater1.DataBind();
            }
            catch (Exception ex)
            {
                // Any exception while reading the folder or binding is shown with its full text.
                Utils.ShowInfo(ex.ToString(), 0, "");
            }
        }
    }
}
