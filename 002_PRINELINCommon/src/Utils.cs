/*
 * Static helpers for an ASP.NET site. They cover regex input checks, string and number conversion,
 * path and file handling, image thumbnails and watermarks, link rewriting, hashing, caching, and
 * script or page responses written to the browser. Several helpers read HttpContext.Current and
 * need a live request; MapPath falls back to the application base directory when there is none,
 * and the file, watermark and cover-image helpers route their paths through it. FileWrite maps the
 * path, builds the parent folder with FilePath and FolderCreate, then writes; FileName builds on
 * FileNameWithExt, which filters the name through IsSafeSqlString. The cache helpers share
 * HttpRuntime.Cache and take their default lifetime from the CacheTime app setting through
 * GetConfigInt and ToInt32.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Caching;
using System.Configuration;
using System.Web.Security;

namespace PRINELIN.Common
{
    /// <summary>
    /// Every member is static and the class declares no fields, so calls share nothing except
    /// HttpRuntime.Cache, the app settings, the response of the current request and the file
    /// system.
    /// </summary>
    public static class Utils
    {
        #region 系统函数

        /// <summary>
        /// 月份
        /// </summary>
        public static string[] Monthes
        {
            get
            {
                // A new array is built on every read, so a caller that changes an element does not
                // affect later reads; index 0 is January, so a 1-based month m is Monthes[m - 1].
                return new String[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
            }
        }

        /// <summary>
        /// 确保目录路径存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        [DllImport("dbgHelp", SetLastError = true)]
        private static extern bool MakeSureDirectoryPathExists(string name);

        /// <summary>
        /// 正则相关选项
        /// </summary>
        /// <returns></returns>
        public static RegexOptions GetRegexOptions()
        {
            // Shared by RegexMatch and RegexMatches so both follow one setting; None means
            // matching is case-sensitive and "." does not match a newline.
            return RegexOptions.None;
        }

        #endregion
        #region 数据类型判断

        /// <summary>
        /// 判断是否为纯数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNumeric(string str)
        {
            // Needs one or more digits and nothing else, so "-5", "1.0" and " 7" return false;
            // null and empty return false before the regex runs. In .NET, \d also accepts decimal
            // digits from other Unicode scripts.
            return string.IsNullOrEmpty(str) ? false : Regex.IsMatch(str, @"^\d+$");
        }

        /// <summary>
        /// 判断是否为邮箱
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsEmail(string str)
        {
            // Letters, digits, "_" and "-" only on both sides of "@", so a dot in the local part
            // fails; the ending must be one or two dot-separated labels of 2 or 3 characters, so
            // ".com.cn" passes and ".info" fails.
            return string.IsNullOrEmpty(str) ? false : Regex.IsMatch(str, @"^([a-zA-Z0-9_-])+@([a-zA-Z0-9_-])+((\.[a-zA-Z0-9_-]{2,3}){1,2})$");
        }

        /// <summary>
        /// 判断是否为Base64字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsBase64String(string str)
        {
            // Checks only the character set, with no length or padding test, so "abc" passes
            // although its length is not a multiple of four; an empty string fails because "+"
            // needs at least one character.
            return Regex.IsMatch(str, @"^[A-Za-z0-9\+\/\=]+$");
        }

        /// <summary>
        /// 判断是否为手机号码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsMobile(string str)
        {
            // Requires exactly 11 characters: "1", then one character from the class [3,5,8], then
            // nine digits; anything longer or with spaces or a "+" prefix fails.
            return string.IsNullOrEmpty(str) ? false : Regex.IsMatch(str, @"^1[3,5,8][0-9]\d{8}$");
        }

        /// <summary>
        /// 判断是否为电话号码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsTele(string str)
        {
            // Four accepted shapes: a 3-character area code "0dd", bare or in parentheses,
            // followed by 8 digits, or a 4-character area code "0ddd" followed by 7 digits; one
            // optional "-" or space may separate the parts.
            return string.IsNullOrEmpty(str) ? false : Regex.IsMatch(str, @"^\(0\d{2}\)[- ]?\d{8}$|^0\d{2}[- ]?\d{8}$|^\(0\d{3}\)[- ]?\d{7}$|^0\d{3}[- ]?\d{7}$");
        }

        /// <summary>
        /// 判断是否为邮政编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsZip(string str)
        {
            // Exactly six digits; no letters or separators are allowed.
            return string.IsNullOrEmpty(str) ? false : Regex.IsMatch(str, @"^\d{6}$");
        }

        /// <summary>
        /// 判断字符串是否为中文
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsChinese(string str)
        {
            // Every character must lie in the CJK Unified Ideographs range U+4E00 to U+9FA5, so
            // Chinese punctuation, spaces or mixed Latin text make it return false.
            return string.IsNullOrEmpty(str) ? false : Regex.IsMatch(str, @"^[\u4e00-\u9fa5]+$");
        }

        /// <summary>
        /// 是否为安全的SQL字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsSafeSqlString(string str)
        {
            // Null or empty counts as passing. Otherwise a single occurrence of any character in
            // the class makes it fail: - | ; , / ( ) [ ] { } % @ * ! or a single quote.
            // FileNameWithExt reuses this check on file names, so "a-b.jpg" is rejected there.
            return string.IsNullOrEmpty(str) ? true : !Regex.IsMatch(str, @"[-|;|,|\/|\(|\)|\[|\]|\}|\{|%|@|\*|!|\']");
        }

        /// <summary>
        /// 是否为安全的UserInfo字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsSafeUserInfoString(string str)
        {
            // Fails for blank or whitespace-only input, the exact text c:\con\con, any of % , * "
            // < > & or whitespace, the word 游客 anywhere, or a value starting with "Guest"
            // (case-sensitive, so "guest1" passes).
            return !Regex.IsMatch(str, @"^\s*$|^c:\\con\\con$|[%,\*\""\s\t\<\>\&]|游客|^Guest");
        }

        /// <summary>
        /// 是否为日期型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsDateTime(string str)
        {
            DateTime dt;
            // Parsing follows the current culture, so a string such as "03/04" can pass or fail
            // depending on the server's regional settings; null returns false.
            return DateTime.TryParse(str, out dt);
        }

        /// <summary>
        /// 是否为时间型
        /// </summary>
        /// <param name="timeval">时间字符串</param>
        /// <returns>bool</returns>
        public static bool IsTime(string timeval)
        {
            // Hours 0–23 and minutes 0–59 with an optional seconds part, and leading zeros
            // optional: "9:5" and "23:59:59" pass, while "24:00" and "12:60" fail.
            return Regex.IsMatch(timeval, @"^((([0-1]?[0-9])|(2[0-3])):([0-5]?[0-9])(:[0-5]?[0-9])?)$");
        }

        //判断字符串是否为IP
        public static bool IsIp(string ip)
        {
            return Regex.IsMatch(ip, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
        }

        #endregion
        #region 字符串处理

        /// <summary>
        /// 替换字符串中所有指定的名称
        /// </summary>
        /// <param name="str"></param>
        /// <param name="find"></param>
        /// <param name="replace"></param>
        /// <returns></returns>
        public static string Replace(string str, string find, string replace)
        {
            // An empty source returns "" at once, and an empty find returns the source unchanged,
            // because String.Replace throws on an empty search string.
            if (str == "")
                return "";
            return find == "" ? str : str.Replace(find, replace);
        }

        /// <summary>
        /// 拆分字符串
        /// </summary>
        /// <param name="strContent"></param>
        /// <param name="strSplit"></param>
        /// <returns></returns>
        public static string[] SplitString(string strContent, string strSplit)
        {
            // Null or empty content yields an empty array rather than an array holding one empty
            // string.
            if (string.IsNullOrEmpty(strContent))
                return new string[0];
            // If the separator is absent, the whole content is returned as one element. Otherwise
            // the separator is escaped so it matches literally, and IgnoreCase lets letters in it
            // match either case: splitting "aXbxc" on "x" gives a, b, c. Adjacent separators give
            // empty elements, so "a,,b" on "," gives a, "", b.
            return strContent.IndexOf(strSplit) < 0 ? new string[] { strContent } : Regex.Split(strContent, Regex.Escape(strSplit), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string StrCut(string str, int startIndex, int length)
        {
            // A non-positive length or a negative start returns "" instead of letting Substring
            // throw.
            if (length <= 0 || startIndex < 0)
                return "";
            int rawLength = str.Length;
            // A start at or past the end also returns "" instead of throwing.
            if (startIndex >= rawLength)
                return "";
            // The length is clamped to what remains after startIndex: ("abcdef", 4, 10) gives
            // "ef".
            if (length > rawLength - startIndex)
                length = rawLength - startIndex;
            return str.Substring(startIndex, length);
        }

        /// <summary>
        /// Object To String
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ToStr(object obj)
        {
            if (obj == null)
                return "";
            // Null objects and objects whose ToString returns null or "" both become "", so
            // callers never receive null.
            return string.IsNullOrEmpty(obj.ToString()) ? "" : obj.ToString();
        }

        /// <summary>
        /// 字符串转换为数字
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static int ToInt32(string strValue, int defValue = 0)
        {
            int num;
            // TryParse uses the current culture and fails on null, blanks, decimals and values
            // beyond Int32, and all of these return defValue: "12.5" gives defValue, not 12.
            return !int.TryParse(strValue, out num) ? defValue : num;
        }

        /// <summary>
        /// 字符串转换为数字
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="defValue"></param>
        /// <returns></returns>
        public static float ToFloat(string strValue, float defValue)
        {
            float num;
            // Same pattern as ToInt32, but the fallback has no default, so callers must pass one;
            // the decimal separator follows the current culture.
            return !float.TryParse(strValue, out num) ? defValue : num;
        }

        /// <summary>
        /// 字符串转换为数字
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static decimal ToDecimal(string strValue, decimal defValue = 0)
        {
            decimal num;
            // Parses with the current culture and returns defValue (0 unless given) on null, empty
            // or malformed text.
            return !decimal.TryParse(strValue, out num) ? defValue : num;
        }

        /// <summary>
        /// 获取格式化的日期字符串
        /// </summary>
        /// <returns></returns>
        public static string GetDateTime()
        {
            // Uses local server time on a 24-hour clock with zero-padded fields, so the text sorts
            // in time order.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// URL编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UrlEncode(string str)
        {
            // HttpUtility encodes with UTF-8 and turns spaces into "+"; UrlDecode turns "+" back
            // into spaces.
            return HttpUtility.UrlEncode(str);
        }

        /// <summary>
        /// URL解码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UrlDecode(string str)
        {
            return HttpUtility.UrlDecode(str);
        }

        /// <summary>
        /// 过滤非法字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string GetSafeString(string str)
        {
            // Doubles each single quote so the text can sit inside a quoted SQL literal: O'Brien
            // becomes O''Brien; null and empty give "".
            return string.IsNullOrEmpty(str) ? "" : str.Replace("'", "''");
        }

        #endregion
        #region 网络操作

        /// <summary>
        /// 获取域名
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetDomain(string url)
        {
            // With no URL given, the current request URL is used, so this overload needs a live
            // HttpContext.
            if (string.IsNullOrEmpty(url))
                url = HttpContext.Current.Request.Url.ToString();
            Match match = new Regex(@"https?://(?<domain>[^\/]*)", RegexOptions.IgnoreCase).Match(url);
            return match.Groups["domain"].Value;
        }

        /// <summary>
        /// 获取当前虚拟目录
        /// </summary>
        /// <returns></returns>
        public static string GetVirtualPath()
        {
            string virtualPath = HttpContext.Current.Request.Path;
            // Keeps the text up to and including the last "/". For "/shop/item/page.aspx" the
            // first slash is at 0 and the last at 10, so Substring(0, 11) gives "/shop/item/". A
            // path with a single slash gives "/". The length argument equals the last index plus
            // one, which gives that result when the path starts with "/".
            return virtualPath.LastIndexOf("/") != virtualPath.IndexOf("/") ? virtualPath.Substring(virtualPath.IndexOf("/"), virtualPath.LastIndexOf("/") + 1) : "/";
        }

        /// <summary>
        /// 获取当前页面名称
        /// </summary>
        /// <returns></returns>
        public static string GetPageName()
        {
            string filePath = HttpContext.Current.Request.FilePath;
            // Takes the text from the last "/" onward, then drops that slash: "/shop/item.aspx"
            // gives "item.aspx".
            string fileName = filePath.Substring(filePath.LastIndexOf("/"));
            if (fileName.Substring(0, 1) == "/")
                fileName = fileName.Substring(1);
            return fileName;
        }

        /// <summary>
        /// 相对路径转换为绝对路径
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static string MapPath(string strPath)
        {
            if (HttpContext.Current != null)
            {
                // With a live request, ASP.NET resolves "~/", site-relative and page-relative
                // paths to physical paths.
                return HttpContext.Current.Server.MapPath(strPath);
            }
            else
            {
                // Without a request, for example on a background thread, forward slashes become
                // backslashes so the path can be combined with the application base directory.
                strPath = strPath.Replace("/", @"\");
                if (strPath.StartsWith(@"\"))
                {
                    // A rooted path loses its leading slash and its first segment:
                    // "/app/img/x.jpg" becomes "img\x.jpg". When there is no second backslash,
                    // IndexOf gives -1, Math.Max turns it into 0, and only the leading backslashes
                    // are trimmed, so "/x.jpg" becomes "x.jpg".
                    strPath = strPath.Substring(Math.Max(strPath.IndexOf(@"\", 1), 0)).TrimStart(@"\".ToCharArray());
                }
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPath);
            }
        }

        #endregion
        #region 文件操作

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="name">文件夹名，含绝对路径</param>
        /// <returns>是否创建成功</returns>
        public static bool FolderCreate(string name)
        {
            // The loop creates missing ancestors first by recursing on FolderParent, which cuts at
            // the last backslash, so the name must be an absolute path that uses backslashes. It
            // returns true once the folder exists; errors from Directory are not caught.
            while (!Directory.Exists(name)) {
                if (!Directory.Exists(FolderParent(name)))
                    FolderCreate(FolderParent(name));
                Directory.CreateDirectory(name);
            }
            return true;
        }

        /// <summary>
        /// 取得上级文件夹
        /// </summary>
        /// <param name="path">文件或文件夹名，含绝对路径</param>
        /// <returns>父级文件夹目录</returns>
        public static string FolderParent(string path)
        {
            // Cuts at the last backslash only: "C:\a\b" gives "C:\a". Forward slashes are not
            // treated as separators here.
            return path.Substring(0, path.LastIndexOf('\\'));
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="path">文件夹名</param>
        /// <param name="map">是否绝对路径</param>
        /// <returns>是否创建成功</returns>
        public static bool FolderCreate(string path, bool map)
        {
            // With map true, the path is first resolved through MapPath; with false it is used as
            // given.
            if (map)
            {
                path = MapPath(path);
            }
            try
            {
                // CreateDirectory also creates missing parents, and any failure, such as access
                // denied or an invalid path, is turned into false instead of an exception.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 文件大小格式化
        /// </summary>
        /// <param name="fileSize"></param>
        /// <returns></returns>
        public static string FileSizeFormat(long fileSize)
        {
            // The boundaries are 1024 and 1048576 bytes. 500 gives "500 B" and 1536 gives "1.50
            // KB" (1536 / 1024.0). Anything from 1 MB up, however large, is shown in MB. N
            // formatting inserts the current culture's group separator.
            if (fileSize < 1024)
            {
                return string.Format("{0:N0} B", fileSize);
            }
            else if (fileSize < 1048576)
            {
                return string.Format("{0:N2} KB", fileSize / 1024.0);
            }
            else
            {
                return string.Format("{0:N2} MB", fileSize / 1048576.0);
            }
        }

        /// <summary>
        /// 取得文件的路径
        /// </summary>
        /// <param name="path">文件或文件夹名</param>
        /// <param name="map">是否绝对路径</param>
        /// <returns>父级的路径以/或\结束</returns>
        public static string FilePath(string path, bool map)
        {
            // map true looks for "/" (site paths) and false for the operating system's separator;
            // the result is the text before the last separator, without the separator itself.
            string c = map ? "/" : Path.DirectorySeparatorChar + "";
            if (path.IndexOf(c) == -1)
            {
                // A name with no separator gives "" for site paths and "./" for local paths.
                return map ? "" : "./";
            }
            return path.Substring(0, path.LastIndexOf(c));
        }

        /// <summary>
        /// 取得不带路径的文件名
        /// </summary>
        /// <param name="path">文件名带绝对路径</param>
        /// <returns>取得不带路径的文件名</returns>
        public static string FileNameWithExt(string path)
        {
            // Both slash styles are normalised to backslashes so the last one marks where the file
            // name starts.
            path = path.Replace("/", "\\");
            if (path.IndexOf("\\") == -1)
            {
                // A bare name without any separator is returned as given, without the
                // IsSafeSqlString filter below.
                return path;
            }
            path = path.Substring(path.LastIndexOf("\\") + 1);
            // A file name containing any character IsSafeSqlString rejects comes back as "":
            // "dir\my-file.jpg" gives "", while "dir\photo.jpg" gives "photo.jpg".
            return IsSafeSqlString(path) ? path : "";
        }

        /// <summary>
        /// 取得不带扩展名的文件名
        /// </summary>
        /// <param name="path">文件名</param>
        /// <returns>文件名</returns>
        public static string FileName(string path)
        {
            // Works on the result of FileNameWithExt, so a name that fails its filter comes back
            // as "".
            path = FileNameWithExt(path);
            if (path.IndexOf(".") == -1)
            {
                return path;
            }
            // Only the last extension is removed: "a.tar.gz" gives "a.tar".
            return path.Substring(0, path.LastIndexOf("."));
        }

        /// <summary>
        /// 取得文件后缀名
        /// </summary>
        /// <param name="name">文件名带路径</param>
        /// <returns>文件后缀名</returns>
        public static string FileExt(string name)
        {
            if (string.IsNullOrEmpty(name)) return "";
            if (name.IndexOf(".") == -1) return "";
            // The result includes the dot and only the last extension: "a.tar.gz" gives ".gz". A
            // dot in a folder name also counts, so "dir.v2\file" gives ".v2\file".
            return name.Substring(name.LastIndexOf("."));
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="path">文件名</param>
        /// <param name="map">是否绝对路径</param>
        /// <returns>操作是否成功</returns>
        public static bool FileDelete(string path, bool map)
        {
            // With map true the site path is resolved through MapPath before deleting.
            if (map) path = MapPath(path);
            try
            {
                // A missing file is not an error: the method still returns true, and it returns
                // false only when File.Exists or File.Delete throws.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 写入内容到文件中
        /// </summary>
        /// <param name="path">文件名</param>
        /// <param name="map">是否绝对路径</param>
        /// <param name="content">文件内容</param>
        /// <param name="append">附加</param>
        /// <returns>是否创建成功</returns>
        public static bool FileWrite(string path, bool map, string content, bool append)
        {
            if (map)
            {
                path = MapPath(path);
            }
            // The parent folder is built from the OS-separator form of the path; that FolderCreate
            // overload swallows its own errors, so a folder problem shows up as an exception from
            // StreamWriter instead.
            FolderCreate(FilePath(path, false), false);
            // append true adds to an existing file, and false replaces its content; the text is
            // written as UTF-8.
            StreamWriter objStream = new StreamWriter(path, append, Encoding.UTF8);
            // Exceptions from writing propagate to the caller after the finally block closes the
            // file, so a returned true means the write completed.
            try
            {
                objStream.Write(content);
                objStream.Flush();
            }
            finally
            {
                objStream.Close();
                objStream.Dispose();
            }
            return true;
        }

        /// <summary>
        /// 读取文件中的内容
        /// </summary>
        /// <param name="path">文件名</param>
        /// <param name="map">是否绝对路径</param>
        /// <returns>文件内容</returns>
        public static string FileRead(string path, bool map)
        {
            if (map)
            {
                path = MapPath(path);
            }
            // A missing file gives "" instead of an exception, so callers cannot tell an empty
            // file from a missing one.
            if (!File.Exists(path)) return "";
            // StreamReader detects a byte-order mark and otherwise reads the file as UTF-8.
            StreamReader objStream = new StreamReader(path);
            try
            {
                return objStream.ReadToEnd();
            }
            finally
            {
                objStream.Close();
                objStream.Dispose();
            }
        }

        #endregion
        #region 图像处理

        /// <summary>
        /// 生成缩略图
        /// </summary>
        /// <param name="originalImagePath">源图路径（物理路径）</param>
        /// <param name="thumbnailPath">缩略图路径（物理路径）</param>
        /// <param name="width">缩略图宽度</param>
        /// <param name="height">缩略图高度</param>
        /// <param name="mode">生成缩略图的方式</param>
        public static void ImageThumbnail(string originalImagePath, string thumbnailPath, int width, int height, string mode)
        {
            // Image.FromFile keeps the source file open until Dispose, which is why both branches
            // below dispose originalImage before the method ends.
            Image originalImage = Image.FromFile(originalImagePath);
            
            // The image is resized only when at least one side reaches the target size, except
            // that mode "W" with a narrower source and mode "H" with a shorter source are left
            // alone. With a 200x150 target, a 100x100 source or a 100x300 source in "W" mode is
            // copied unchanged instead of being enlarged.
            if ((originalImage.Width >= width || originalImage.Height >= height) && !(mode == "W" && originalImage.Width < width || mode == "H" && originalImage.Height < height))
            {
                int towidth = width;
                int toheight = height;

                int x = 0;
                int y = 0;
                // ow, oh, x and y describe the source rectangle to draw; every mode except "CUT"
                // keeps the whole image.
                int ow = originalImage.Width;
                int oh = originalImage.Height;

                switch (mode)
                {
                    // "HW" and any unknown mode stretch the image to exactly width x height, so
                    // the aspect ratio can change.
                    case "HW"://指定高宽缩放（可能变形）                
                        break;
                    case "W"://指定宽，高按比例                    
                        // Height follows the source ratio with integer division: an 800x600 source
                        // at width 200 gives 600 * 200 / 800 = 150.
                        toheight = originalImage.Height * width / originalImage.Width;
                        break;
                    case "H"://指定高，宽按比例
                        // Width follows the source ratio: an 800x600 source at height 150 gives
                        // 800 * 150 / 600 = 200.
                        towidth = originalImage.Width * height / originalImage.Height;
                        break;
                    case "CUT"://指定高宽裁减（不变形）                
                        // When the source is relatively wider than the target, a full-height strip
                        // is cut from the middle. An 800x600 source into 200x200: 1.33 > 1, so the
                        // strip is 600 wide, and x = (800 - 600) / 2 = 100.
                        if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight)
                        {
                            oh = originalImage.Height;
                            ow = originalImage.Height * towidth / toheight;
                            y = 0;
                            x = (originalImage.Width - ow) / 2;
                        }
                        else
                        {
                            // Otherwise a full-width strip is cut from the vertical middle; height
                            // equals toheight in this mode. A 600x800 source into 200x200 gives oh
                            // = 600 * 200 / 200 = 600 and y = (800 - 600) / 2 = 100.
                            ow = originalImage.Width;
                            oh = originalImage.Width * height / towidth;
                            x = 0;
                            y = (originalImage.Height - oh) / 2;
                        }
                        break;
                    default:
                        break;
                }

                //新建一个bmp图片
                Image bitmap = new Bitmap(towidth, toheight);

                //新建一个画板
                Graphics g = Graphics.FromImage(bitmap);

                //设置高质量插值法
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

                //设置高质量,低速度呈现平滑程度
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                //清空画布并以透明背景色填充
                g.Clear(Color.Transparent);


                //在指定位置并且按指定大小绘制原图片的指定部分
                g.DrawImage(originalImage, new Rectangle(0, 0, towidth, toheight), new Rectangle(x, y, ow, oh), GraphicsUnit.Pixel);

                // The output is always written as JPEG, whatever extension thumbnailPath has.
                try
                {
                    //以jpg格式保存缩略图
                    bitmap.Save(thumbnailPath, ImageFormat.Jpeg);
                }
                finally
                {
                    originalImage.Dispose();
                    bitmap.Dispose();
                    g.Dispose();
                }
            }
            else
            {
                originalImage.Dispose();
                // The source is disposed first so its file lock is released before the copy; the
                // copy overwrites an existing thumbnail.
                File.Copy(originalImagePath, thumbnailPath, true);
            }
        }

        /// <summary>
        /// 添加图片水印
        /// </summary>
        /// <param name="oldPath">源图路径（物理路径）</param>
        /// <param name="newPath">水印图路径（物理路径）</param>
        /// <param name="waterPosition">水印位置（1=左上角，2=左下角，3=右上角，5=居中，其他=右下角）</param>
        /// <param name="waterPath">水印路径</param>
        /// <param name="waterTransparency">水印透明度（1--10 10为不透明）</param>
        /// <param name="quality">输出图片质量0－100</param>
        public static void ImageAddWater(string oldPath, string newPath, int waterPosition, string waterPath, int waterTransparency, int quality)
        {
            Image image = Image.FromFile(oldPath);
            // The source is redrawn onto a white 32-bit canvas, so transparent areas of the
            // original come out white and the output does not depend on the source's pixel format.
            Bitmap backgroundBitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            Graphics graphics = Graphics.FromImage(backgroundBitmap);
            graphics.Clear(Color.White);
            graphics.DrawImage(image, 0, 0, image.Width, image.Height);

            // Unlike oldPath and newPath, the watermark path goes through MapPath, so it is given
            // as a site path.
            Image waterImage = new Bitmap(MapPath(waterPath));

            //color matrix object used to redefine the color of the image
            ImageAttributes attributes = new ImageAttributes();
            ColorMap map = new ColorMap();
            // Pixels that are exactly opaque pure green (A 255, R 0, G 255, B 0) in the watermark
            // are remapped to fully transparent, so that colour works as a key colour the logo can
            // be cut out with.
            map.OldColor = Color.FromArgb(255, 0, 255, 0);

            map.NewColor = Color.FromArgb(0, 0, 0, 0);
            ColorMap[] colorMaps = new ColorMap[] { map };
            attributes.SetRemapTable(colorMaps, ColorAdjustType.Bitmap);
	        //判断透明度
            float transparency = 0.5f;
            // Values 1–10 map to alpha factors 0.1–1.0 (7 gives 0.7); anything outside that range
            // falls back to 0.5.
            if (waterTransparency >= 1 && waterTransparency <= 10)
            {
                transparency = waterTransparency / 10.0F;
            }

            // color matrix to control Opacity

            float[][] colorMatrix = {
                                            new float[] {1,0,0,0, 0},
                                            new float[] {0,1,0,0,0},
                                            new float[] {0,0,1,0, 0},
                                            new float[] {0,0,0,transparency, 0},
                                            new float[] {0, 0, 0, 0,1}};

            // The matrix keeps red, green and blue unchanged and multiplies each pixel's alpha by
            // transparency; both the remap table and this matrix take effect when the watermark is
            // drawn with these attributes.
            ColorMatrix matrix = new ColorMatrix(colorMatrix);

            attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default,
                ColorAdjustType.Bitmap);

            int xpos, ypos;
            int imgWidth, imgHeight;
            double scale;
            int logoWidth, logoHeight;

            imgWidth = image.Width;
            imgHeight = image.Height;

            // scale the logo image to the image

            if ((imgWidth > waterImage.Width * 2) && (imgHeight > waterImage.Height * 2))

            {
                // A logo less than half the image size in both directions is drawn at its own
                // size.
                scale = 1;
            }

            else if ((imgWidth > waterImage.Width * 2) && (imgHeight < waterImage.Height * 2))
            {
                // When only the height is too small, the logo is scaled to half the image height.
                // imgHeight / 2 is integer division before the conversion, so a 301-pixel height
                // counts as 150.
                scale = Convert.ToDouble(imgHeight / 2) / Convert.ToDouble(waterImage.Height);
            }
            else if ((imgWidth < waterImage.Width * 2) && (imgHeight > waterImage.Height * 2))
            {
                // When only the width is too small, the logo is scaled to half the image width. A
                // 400x300 image with a 300x100 logo: 400 < 600 and 300 > 200, so scale = 200 /
                // 300, and the logo becomes 200x67.
                scale = Convert.ToDouble(imgWidth / 2) / Convert.ToDouble(waterImage.Width);
            }

            else
            {
                // Sizes exactly equal to twice the logo also land here. Comparing cross products
                // picks the side that limits more: a 400x400 image with a 200x100 logo gives 40000
                // vs 80000, so it scales by width to 200 / 200 = 1.
                if ((imgWidth * waterImage.Height) > (imgHeight * waterImage.Width))
                {
                    scale = Convert.ToDouble(imgHeight / 2) / Convert.ToDouble(waterImage.Height);
                }
                else
                {
                    scale = Convert.ToDouble(imgWidth / 2) / Convert.ToDouble(waterImage.Width);
                }

            }

            //set the position of the logo on the image

            logoWidth = Convert.ToInt32(waterImage.Width * scale);
            logoHeight = Convert.ToInt32(waterImage.Height * scale);

            // Positions follow the parameter doc with a 10-pixel margin from the chosen edges; any
            // code other than 1, 2, 3 or 5 means bottom right.
            switch (waterPosition)
            {
                case 3:
                    xpos = imgWidth - logoWidth - 10;//print at top right
                    ypos = 10;
                    break;
                case 2:
                    xpos = 10;
                    ypos = imgHeight - logoHeight - 10; //print at bottom left
                    break;
                case 5:
                    xpos = imgWidth / 2 - logoWidth / 2;
                    ypos = imgHeight / 2 - logoHeight / 2; //print in center
                    break;
                case 1:
                    xpos = 10;
                    ypos = 10;
                    break;
                default:
                    xpos = imgWidth - logoWidth - 10;   //print at bottom right
                    ypos = imgHeight - logoHeight - 10;// by default
                    break;
            }

            // draw image
            graphics.DrawImage(waterImage, new Rectangle(xpos, ypos, logoWidth, logoHeight), 0, 0, waterImage.Width, waterImage.Height, GraphicsUnit.Pixel, attributes);
            try
            {                

                // The loop keeps the last encoder whose MIME type contains "jpeg".
                ImageCodecInfo[] info = ImageCodecInfo.GetImageEncoders();  //set the encoding to JPEG    
                ImageCodecInfo ici = null;
                foreach (ImageCodecInfo codec in info.Where(codec => codec.MimeType.IndexOf("jpeg") > -1))
                {
                    ici = codec;
                }

                EncoderParameters ep = new EncoderParameters();

                //set the quality
                long[] qy = new long[1];

                // Quality outside 0–100 becomes 80 before it is passed to the encoder as a single
                // long value.
                if (quality < 0 || quality > 100)
                {
                    quality = 80;

                }
                qy[0] = quality;

                EncoderParameter eparam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qy);

                ep.Param[0] = eparam;
                // If no JPEG encoder is found, the bitmap is saved without encoder parameters, so
                // the quality setting is not applied.
                if (ici != null)

                    backgroundBitmap.Save(newPath, ici, ep);
                else
                    backgroundBitmap.Save(newPath);
            }
            finally
            {
                graphics.Dispose();
                waterImage.Dispose();
                attributes.Dispose();
                image.Dispose();
                backgroundBitmap.Dispose();
            }
        }

        /// <summary>
        /// 添加文字水印
        /// </summary>
        /// <param name="oldPath">源图路径（物理路径）</param>
        /// <param name="newPath">水印图路径（物理路径）</param>
        /// <param name="waterPosition">水印位置（1=左上角，2=左下角，3=右上角，5=居中，其他=右下角）</param>
        /// <param name="waterText">水印文本</param>
        /// <param name="quality">输出图片质量0－100</param>
        /// <param name="fontname">文字字体</param>
        /// <param name="fontsize">文字大小</param>
        public static void ImageAddWater(string oldPath, string newPath, int waterPosition, string waterText, int quality, string fontname, int fontsize)
        {
            Image image = Image.FromFile(oldPath);
            // As in the image overload, the source is drawn onto a white 32-bit canvas before the
            // text goes on top.
            Bitmap backgroundBitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            Graphics graphics = Graphics.FromImage(backgroundBitmap);
            graphics.Clear(Color.White);
            graphics.DrawImage(image, 0, 0, image.Width, image.Height);

            //求出要画的字符串的长和宽
            int width = backgroundBitmap.Width;
            int height = backgroundBitmap.Height;
            // The font size is in pixels, so the text has the same height on every image, whatever
            // its resolution.
            Font drawFont = new Font(fontname, fontsize, FontStyle.Bold, GraphicsUnit.Pixel);
            // The measured size is used below to keep the text inside the 1% margins.
            SizeF textSize = graphics.MeasureString(waterText, drawFont);

            float xpos, ypos;
            // The string format centres text on xpos, so xpos is the text's horizontal midpoint,
            // which is why half the text width is added or subtracted. With a 1000-wide image and
            // 200-wide text, position 3 gives xpos = 990 - 100 = 890, so the text spans 790 to
            // 990.
            switch (waterPosition)
            {
                case 3:
                    xpos = width * 0.99f - (textSize.Width / 2);//print at top right
                    ypos = height * 0.01f;
                    break;
                case 2:
                    xpos = width * 0.01f + textSize.Width / 2;
                    ypos = height * 0.99f - textSize.Height; //print at bottom left
                    break;
                case 5:
                    // This reduces to width / 2 and height / 2, so the text is centred
                    // horizontally and its top edge sits at mid-height.
                    xpos = (width - textSize.Width) / 2 + textSize.Width / 2;
                    ypos = (height - textSize.Height) / 2 + textSize.Height / 2; //print in center
                    break;
                case 1:
                    xpos = width * 0.01f + textSize.Width / 2;
                    ypos = height * 0.01f;
                    break;
                default:
                    xpos = width * 0.99f - (textSize.Width / 2);   //print at bottom right
                    ypos = height * 0.99f - textSize.Height;// by default
                    break;
            }
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            // Alpha 255 makes the text fully opaque white.
            SolidBrush semiTransBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
            
            // draw image
            graphics.DrawString(waterText, drawFont, semiTransBrush, xpos, ypos, format);
            try
            {
                ImageCodecInfo[] info = ImageCodecInfo.GetImageEncoders();  //set the encoding to JPEG    
                ImageCodecInfo ici = null;
                // Encoder choice, quality clamping and the fallback save work the same way as in
                // the image overload.
                foreach (ImageCodecInfo codec in info.Where(codec => codec.MimeType.IndexOf("jpeg") > -1))
                {
                    ici = codec;
                }

                EncoderParameters ep = new EncoderParameters();

                //set the quality
                long[] qy = new long[1];

                if (quality < 0 || quality > 100)
                {
                    quality = 80;

                }
                qy[0] = quality;

                EncoderParameter eparam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qy);

                ep.Param[0] = eparam;
                if (ici != null)

                    backgroundBitmap.Save(newPath, ici, ep);
                else
                    backgroundBitmap.Save(newPath);
            }
            finally
            {
                graphics.Dispose();
                drawFont.Dispose();
                format.Dispose();
                semiTransBrush.Dispose();
                image.Dispose();
                backgroundBitmap.Dispose();
            }
        }

        #endregion
        #region URL链接重写
        /// <summary>
        /// 伪静态重写
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string ChangeRewriteUrl(string builder, string id)
        {
            // Turns dynamic links anywhere in the text into rewritten .aspx forms:
            // "product.aspx?id=12" becomes "product-12.aspx". The patterns are unanchored and "."
            // matches any character, so they act on links embedded in HTML as well as on bare
            // URLs.
            builder = Regex.Replace(builder, @"product.aspx\?id\=([0-9]*)", "product-$1.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"category.aspx\?id\=([0-9]*)", "category-$1.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"brand.aspx\?id\=([0-9]*)", "brand-$1.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"act.aspx\?id\=([0-9]*)", "act-$1.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"guide.aspx\?id\=([0-9]*)", "guide-$1.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"groupbuy.aspx\?id\=([0-9]*)", "groupbuy-$1.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"snatch.aspx\?id\=([0-9]*)", "snatch-$1.aspx", RegexOptions.IgnoreCase);
            // "help.aspx" cannot match inside "helplist.aspx", because "l" follows "help", so the
            // two page types are rewritten separately.
            builder = Regex.Replace(builder, @"help.aspx\?id\=([0-9]*)", "help-$1.aspx", RegexOptions.IgnoreCase);
            // helplist and articlelist links are rewritten before the generic list rules below;
            // once they lose "?id=", the list patterns no longer find "list.aspx?id=" inside them.
            builder = Regex.Replace(builder, @"helplist.aspx\?id\=([0-9]*)", "helplist-$1.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"article.aspx\?id\=([0-9]*)", "article-$1.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"articlelist.aspx\?id\=([0-9]*)", "articlelist-$1.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"content.aspx\?id\=([0-9]*)", "content-$1.aspx", RegexOptions.IgnoreCase);
            // The longest query form goes first so that a shorter rule does not consume its first
            // pairs and leave the rest behind: "list.aspx?id=5&p=2&s=1" gives
            // "list-5_p-2_s-1.aspx".
            builder = Regex.Replace(builder, @"list.aspx\?id\=([0-9]*)\&([a-zA-Z]*)\=([0-9]*)\&([a-zA-Z]*)\=([0-9]*)\&([a-zA-Z]*)\=([0-9]*)", "list-$1_$2-$3_$4-$5_$6-$7.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list.aspx\?id\=([0-9]*)\&([a-zA-Z]*)\=([0-9]*)\&([a-zA-Z]*)\=([0-9]*)", "list-$1_$2-$3_$4-$5.aspx", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list.aspx\?id\=([0-9]*)\&([a-zA-Z]*)\=([0-9]*)", "list-$1_$2-$3.aspx", RegexOptions.IgnoreCase);
            // A plain id is last and catches only links the longer forms did not match.
            builder = Regex.Replace(builder, @"list.aspx\?id\=([0-9]*)", "list-$1.aspx", RegexOptions.IgnoreCase);
            return builder;
        }

        /// <summary>
        /// 重写路径
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string ChangeUrl(string builder, string id)
        {
            // Turns dynamic links into static .html paths under html/, so the order of the rules
            // matters: specific pages and query forms come before plainer ones that would also
            // match them.
            builder = Regex.Replace(builder, @"articleindex_module.aspx\?adminact\=module\&page\=([0-9]*)", "html/article/articleindex-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"articleindex.aspx\?page\=([0-9]*)", "html/article/articleindex-$1.html", RegexOptions.IgnoreCase);
            // The bare page rule follows the paged forms, which by then no longer contain
            // "articleindex.aspx?page=".
            builder = Regex.Replace(builder, @"articleindex.aspx", "html/articleindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "categoryindex.aspx", "html/categoryindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"mallindex_module.aspx\?adminact\=module\&page\=([0-9]*)", "html/ms/mallindex-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"mallindex.aspx\?page\=([0-9]*)", "html/ms/mallindex-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "mallindex.aspx", "html/mallindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "binderlist.aspx", "html/binderlist.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "activityindex.aspx", "html/activityindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "guideindex.aspx", "html/guideindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"brandindex_module.aspx\?adminact\=module\&page\=([0-9]*)", "html/brandindex-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"brandindex.aspx\?r\=([a-z]*)-([a-z]*)", "html/brandindex_$1-$2.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"brandindex.aspx\?page\=([0-9]*)", "html/brandindex-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "brandindex.aspx", "html/brandindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "couponindex.aspx", "html/couponindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "scoreindex.aspx", "html/scoreindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "groupbuyindex.aspx", "html/groupbuyindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "snatchindex.aspx", "html/snatchindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "helpindex.aspx", "html/helpindex.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "shippingadvice.aspx", "html/shippingadvice.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "subscription.aspx", "html/subscription.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "poll.aspx", "html/poll.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "message.aspx", "html/message.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "pswback.aspx", "html/pswback.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "noticelist.aspx", "html/noticelist.html", RegexOptions.IgnoreCase);
            // Quoted forms, with the closing double quote of an attribute, are handled before the
            // unquoted forms further down; the quote is kept in the replacement.
            builder = Regex.Replace(builder, @"article.aspx\?id\=([0-9]*)\""", "html/article/article-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"articlelist.aspx\?id\=([0-9]*)\""", "html/article/articlelist-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"articlelist.aspx\""", "html/article/articlelist.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"notice.aspx\?id\=([0-9]*)\""", "html/notice/notice-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"help.aspx\?id\=([0-9]*)\""", "html/help/help-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"helplist.aspx\?id\=([0-9]*)\""", "html/help/helplist-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"article.aspx\?id\=([0-9]*)", "html/article/article-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"articlelist.aspx\?id\=([0-9]*)", "html/article/articlelist-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"articlelist.aspx", "html/article/articlelist.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"notice.aspx\?id\=([0-9]*)", "html/notice/notice-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"help.aspx\?id\=([0-9]*)", "html/help/help-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"helplist.aspx\?id\=([0-9]*)", "html/help/helplist-$1.html", RegexOptions.IgnoreCase);
            // The caller's id is inserted into paged module links: with id "7",
            // "articlelist_module.aspx?adminact=module&page=3" becomes
            // "html/article/articlelist-7_page-3.html".
            builder = Regex.Replace(builder, @"articlelist_module.aspx\?adminact\=module\&page\=([0-9]*)", "html/article/articlelist-" + id + "_page-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"articlelist_module.aspx\?adminact\=module\&id\=([0-9]*)", "html/article/articlelist-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"act_module.aspx\?adminact\=module\&page\=([0-9]*)", "html/act/act-" + id + "_page-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"act_module.aspx\?adminact\=module\&id\=([0-9]*)", "html/act/act-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list_module.aspx\?adminact\=module\&page\=([0-9]*)", "html/ms/list-" + id + "_page-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list_module.aspx\?adminact\=module\&id\=([0-9]*)", "html/ms/list-$1.html", RegexOptions.IgnoreCase);
            // This matches the URL-encoded form "%3fadminact%3dmodule" of the module query, for
            // links that were escaped.
            builder = Regex.Replace(builder, @"list_module.aspx\%3fadminact\%3dmodule", "html/ms/list.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list_module.aspx\?id\=([0-9]*)\""", "html/ms/list-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list_module.aspx\?id\=([0-9]*)", "html/ms/list-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"category_module.aspx\?adminact\=module\&page\=([0-9]*)", "html/category/category-" + id + "_page-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"category_module.aspx\?adminact\=module\&id\=([0-9]*)", "html/category/category-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"category_module.aspx\%3fadminact\%3dmodule", "html/category/category.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"category_module.aspx\?id\=([0-9]*)", "html/category/category-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"category_module.aspx\?id\=([0-9]*)", "html/category/category-$1.html", RegexOptions.IgnoreCase);
            // A search link that also carries an id becomes the static list page for that id, and
            // the wd keyword is dropped; the keyword runs up to the next "&" or double quote.
            builder = Regex.Replace(builder, @"list.aspx\?wd\=([^\&""]*)\&id\=([0-9]*)", "html/ms/list-$2.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list.aspx\?wd\=\&id\=([0-9]*)", "html/ms/list-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list.aspx\?wd\=([^\&""]*)", "list.aspx?wd=$1", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list.aspx\?id\=([0-9]*)", "html/ms/list-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"list.aspx\?page\=([0-9]*)", "html/list-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"brand_module.aspx\?adminact\=module\&page\=([0-9]*)", "html/brand/brand-" + id + "_page-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"brand.aspx\?id\=([0-9]*)\&page\=([0-9]*)", "html/brand/brand-$1_page-$2.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"brand.aspx\?id\=([0-9]*)\""", "html/brand/brand-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"brand.aspx\?id\=([0-9]*)", "html/brand/brand-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"act.aspx\?id\=([0-9]*)\""", "html/act/act-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"act.aspx\?id\=([0-9]*)", "html/act/act-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"snatch.aspx\?id\=([0-9]*)\""", "html/snatch/snatch-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"snatch.aspx\?id\=([0-9]*)", "html/snatch/snatch-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"content.aspx\?wd\=([0-9a-zA-Z]*)", "html/content/content-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"guide.aspx\?id\=([0-9]*)\""", "html/guide/guide-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"guide.aspx\?id\=([0-9]*)", "html/guide/guide-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"groupbuy.aspx\?id\=([0-9]*)\""", "html/groupbuy/groupbuy-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"groupbuy.aspx\?id\=([0-9]*)", "html/groupbuy/groupbuy-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"product.aspx\?id\=([0-9]*)\""", "html/product/product-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"product.aspx\?id\=([0-9]*)", "html/product/product-$1.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"category.aspx\?id\=([0-9]*)\""", "html/category/category-$1.html\"", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"category.aspx\?id\=([0-9]*)", "html/category/category-$1.html", RegexOptions.IgnoreCase);
            // Absolute links to list_module.aspx with ot, num or listt become calls to a page
            // script GetNewHtml; the captured number goes into the argument slot for that
            // parameter (second, fifth or fourth), and fixed values fill the others.
            builder = Regex.Replace(builder, @"http\:\/\/.*/list_module\.aspx\?adminact\=module\&ot=([0-9]*)", "javascript:GetNewHtml('ot','$1','0','0','20')", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"http\:\/\/.*/list_module\.aspx\?adminact\=module\&num=([0-9]*)", "javascript:GetNewHtml('ot','1','0','0','$1')", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, @"http\:\/\/.*/list_module\.aspx\?adminact\=module\&listt=([0-9]*)", "javascript:GetNewHtml('ot','1','0','$1','20')", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "articlelist.aspx\\?id=([0-9]*)&page=([0-9]*)", "html/article/articlelist-$1_page-$2.html", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "list.aspx\\?page\\=([0-9]*)", "html/ms/list-0_page-$1.html", RegexOptions.IgnoreCase);
            // Only a list.aspx link followed directly by a closing quote is turned into the static
            // list page here.
            builder = Regex.Replace(builder, "list.aspx\"", "html/list.html\"", RegexOptions.IgnoreCase);
            // The generic index rule runs late because it matches inside names such as
            // "articleindex.aspx"; those were turned into .html earlier, so it now reaches only
            // the plain home page.
            builder = Regex.Replace(builder, "index.aspx", "html/index.html", RegexOptions.IgnoreCase);
            // Search links that reached the static list page are turned back into dynamic
            // list.aspx queries; the second rule also drops the x and y values while keeping wd
            // and page.
            builder = Regex.Replace(builder, "html/list.html\\?wd=([^&]*)\\&page=([0-9]*)", "list.aspx?wd=$1&page=$2", RegexOptions.IgnoreCase);
            builder = Regex.Replace(builder, "html/list.html\\?wd=([^&]*)\\&x=([^&]*)\\&y=([^&]*)\\&page=([0-9]*)", "list.aspx?wd=$1&page=$4", RegexOptions.IgnoreCase);

            return builder;
        }

        #endregion
        #region 加密相关

        /// <summary>
        /// 返回标准的MD5加密字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Md5(string str)
        {
            // Returns the hash as 32 upper-case hexadecimal characters, so comparisons with
            // lower-case hashes must ignore case.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5");
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="key">密钥</param>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public static string Encrypt(string key, string str)
        {
            // A new Rijndael object is built from the key on every call and does the work; Decrypt
            // below does the same, so both must get the same key.
            return new Rijndael(key).Encrypt(str);
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="key">密钥</param>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public static string Decrypt(string key, string str)
        {
            return new Rijndael(key).Decrypt(str);
        }

        /// <summary>
        /// 字符串加密解密算法
        /// </summary>
        /// <param name="asc"></param>
        /// <param name="index"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static int EncodeChar(int asc, int index, string key)
        {
            // The key is reused cyclically, and applying the same call twice gives back the input
            // because XOR undoes itself. With asc 65, index 3 and key "ab", index 3 % 2 = 1
            // selects 'b' (98), and 65 ^ 98 = 35. An empty key makes the modulo throw
            // DivideByZeroException.
            int keyLen = key.Length;
            int cc = char.Parse(key.Substring(index % keyLen, 1));
            return asc ^ cc;
        }

        #endregion
        #region 其他操作

        /// <summary>
        /// 取得AppSettings[key]中的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetConfigString(string key)
        {
            // Returns null when the key is absent from appSettings.
            return ConfigurationManager.AppSettings[key];
        }

        /// <summary>
        /// 获取Int类型的配置
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static int GetConfigInt(string key)
        {
            // A missing or non-numeric setting gives 0 through ToInt32.
            return ToInt32(ConfigurationManager.AppSettings[key]);
        }

        /// <summary>
        /// 显示提示信息对话框
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="action"></param>
        /// <param name="url"></param>
        public static void ShowInfo(string msg, int action, string url)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<script type=\"text/javascript\">");
            // The message is JavaScript-string-encoded, so quotes and line breaks in it cannot end
            // the alert string early.
            if (!String.IsNullOrEmpty(msg))
            {
                builder.AppendFormat("alert(\"{0}\");", HttpUtility.JavaScriptStringEncode(msg));
            }

            // Action codes: 1 redirect the window, 2 redirect the parent frame, 3 go back, 4
            // reload, 5 reload the parent, 6 redirect the top window, 7 reload the top window; any
            // other code only shows the alert.
            switch (action)
            {
                case (1):
                    builder.AppendFormat("location.href=\"{0}\";", HttpUtility.JavaScriptStringEncode(url));
                    break;
                case (2):
                    builder.AppendFormat("parent.location.href=\"{0}\";", HttpUtility.JavaScriptStringEncode(url));
                    break;
                case (3):
                    builder.Append("history.go(-1);");
                    break;
                case (4):
                    builder.Append("location.reload();");
                    break;
                case (5):
                    builder.Append("parent.location.reload();");
                    break;
                case (6):
                    builder.AppendFormat("top.location=\"{0}\";", HttpUtility.JavaScriptStringEncode(url));
                    break;
                case (7):
                    builder.Append("top.location.reload();");
                    break;
            }
            builder.Append("</script>");
            HttpContext.Current.Response.Write(builder.ToString());
            // Response.End stops the request here, so page code after a call to ShowInfo does not
            // run.
            HttpContext.Current.Response.End();
        }

        /// <summary>
        /// 返回页面信息提示
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="msg">提示信息</param>
        /// <param name="ht">操作链接</param>
        public static void PageMessage(string title, string msg, Hashtable ht)
        {
            // Output already buffered is discarded so that the page consists of this message
            // alone.
            HttpContext.Current.Response.Clear();
            // The title and msg are inserted into the markup as-is, while the referrer link is
            // attribute-encoded. Each Hashtable entry becomes a link with Key as its text and
            // Value as its href, in the table's own enumeration order. A link to /admin/index.aspx
            // and the server's current time come last.
            HttpContext.Current.Response.Write(@"<?xml version=""1.0"" encoding=""utf-8""?><!DOCTYPE html PUBLIC ""-//WAPFORUM//DTD XHTML Mobile 1.0//EN"" ""http://www.wapforum.org/DTD/xhtml-mobile10.dtd""><html xmlns=""http://www.w3.org/1999/xhtml""><head><meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"" /><title>" + title + @"</title><style type=""text/css"">body,h2,div,p,a{font-size:12px;margin:0px;padding:0px;}h2{background-color:#fef4d9;border-bottom:1pxsolid#edd8a3;padding:4px0px4px0px;line-height:1.5em;}p{padding:4px;line-height:1.5em;}</style></head><body><h2>" + title + "</h2><p>" + msg + "</p><p>可选择操作：" + (HttpContext.Current.Request.UrlReferrer == null ? "" : ("&gt;<a target=\"_top\" href=\"" + HttpUtility.HtmlAttributeEncode(HttpContext.Current.Request.UrlReferrer.ToString()) + "\">返回上页</a> ")) + ht.Cast<DictionaryEntry>().Aggregate("", (current, d) => current + ("&gt;<a target=\"_top\" href=\"" + d.Value + "\">" + d.Key + "</a> ")) + @"&gt;<a target=""_top"" href=""/admin/index.aspx"">返回首页</a> </p><p style=""color: #aaa; "">当前时间：" + DateTime.Now + @"</p></body></html>");
            // Ends the request like ShowInfo, so the caller's page code does not continue.
            HttpContext.Current.Response.End();
        }

        #endregion

        #region 远程页面

        /// <summary>
        /// 读取远程页面，连不上或出错时抛出WebException
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="encoding">页面编码</param>
        /// <returns></returns>
        public static string GetHtml(string url, string encoding)
        {
            using (var client = new WebClient())
            {
                // The bytes are decoded with the encoding name the caller supplies, not the
                // charset sent by the server; an unknown name makes GetEncoding throw.
                return Encoding.GetEncoding(encoding).GetString(client.DownloadData(url));
            }
        }

        /// <summary>
        /// 正则匹配
        /// </summary>
        public static Match RegexMatch(string input, string pattern)
        {
            return Regex.Match(input, pattern, GetRegexOptions());
        }

        /// <summary>
        /// 正则匹配全部
        /// </summary>
        public static MatchCollection RegexMatches(string input, string pattern)
        {
            return Regex.Matches(input, pattern, GetRegexOptions());
        }

        /// <summary>
        /// 把远程图片保存到本站的/covers/目录，返回本地地址；地址为空或读取失败时返回空串
        /// </summary>
        public static string GetImage(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            // The file name is the MD5 of the whole URL plus the extension of the part before "?",
            // so ".../a.jpg?v=2" is saved as "/covers/<hash>.jpg" and the same URL always maps to
            // the same file.
            string name = "/covers/" + Md5(url) + Path.GetExtension(url.Split('?')[0]);
            string path = MapPath(name);
            // An existing file is reused without downloading again, so a changed remote image is
            // not fetched again under the same URL.
            if (File.Exists(path)) return name;
            try
            {
                using (var client = new WebClient())
                {
                    byte[] data = client.DownloadData(url);
                    // The covers folder is created before the first write; CreateDirectory does
                    // nothing if it already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, data);
                }
                return name;
            }
            catch (WebException)
            {
                return "";
            }
        }

        #endregion

        #region 缓存处理

        /// <summary>
        /// 获取数据缓存
        /// </summary>
        /// <param name="cacheKey"></param>
        /// <returns></returns>
        public static object CacheGet(string cacheKey)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // Returns null for a missing or expired key, so callers must check before casting.
            return objCache[cacheKey];
        }

        /// <summary>
        /// 设置数据缓存
        /// </summary>
        public static void CacheSet(string cacheKey, object objObject)
        {
            // Expires CacheTime minutes from now with no sliding window; a missing CacheTime
            // setting gives 0 minutes, so the entry expires at once.
            CacheSet(cacheKey, objObject, DateTime.Now.AddMinutes(GetConfigInt("CacheTime")), TimeSpan.Zero);
        }

        /// <summary>
        /// 设置数据缓存 
        /// </summary>
        public static void CacheSet(string cacheKey, object objObject, DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // Insert replaces any existing entry under the same key instead of failing.
            objCache.Insert(cacheKey, objObject, null, absoluteExpiration, slidingExpiration);
        }

        /// <summary>
        /// 删除缓存
        /// </summary>
        public static void CacheClear(string key)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            objCache.Remove(key);
        }

        /// <summary>
        /// 缓存清空
        /// </summary>
        public static void CacheClear()
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // The keys are copied first so removal does not happen while the cache is being
            // enumerated; this empties the whole application cache, including entries other code
            // stored.
            List<string> list = new List<string>();
            IDictionaryEnumerator enumerator = objCache.GetEnumerator();
            while (enumerator.MoveNext())
            {
                list.Add(enumerator.Key.ToString());
            }

            foreach (string t in list)
            {
                objCache.Remove(t);
            }
        }

        /// <summary>
        /// 是否手机登录
        /// </summary>
        /// <returns></returns>
        public static bool IsMobile()
        {
            string userAgent = HttpContext.Current.Request.UserAgent;
            // A request without a User-Agent header counts as not mobile.
            if (userAgent == null)
                return false;
            userAgent = userAgent.ToLower();
            // The first test needs both the browser-capabilities mobile flag and one of the listed
            // keywords.
            bool brow = HttpContext.Current.Request.Browser.IsMobileDevice && (userAgent.Contains("iphone") || userAgent.Contains("blackberry") || userAgent.Contains("mobile") || userAgent.Contains("windows ce") || userAgent.Contains("opera mini") || userAgent.Contains("palm"));
            if (brow)
                return true;
            // The fallback matches any listed fragment anywhere in the lower-cased agent string,
            // so any agent containing "mobile" returns true here even when the first test failed.
            brow = Regex.IsMatch(userAgent, @"nokia|sony|ericsson|mot|samsung|sgh|lg|sie|philips|panasonic|alcatel|lenovo|cldc|midp|wap|mobile", RegexOptions.IgnoreCase);
            return brow;
        }

        #endregion
    }

}
