/*
 * Reads each site setting from the config through Utils on every access, with nothing stored here.
 * When the lookup gives null, the prefix and the no-image address fall back to an empty string,
 * the site path to "/" and the upload path to "/Files/".
 */
namespace PRINELIN.Common
{
    /// <summary>
    /// 站点配置，取自web.config的appSettings
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// 缓存键、Session键和Cookie名的前缀
        /// </summary>
        public static string SitePrefix
        {
            get { return Utils.GetConfigString("SitePrefix") ?? ""; }
        }

        /// <summary>
        /// 缓存时间（分钟）
        /// </summary>
        public static int CacheTime
        {
            // This has no fallback of its own, so whatever Utils.GetConfigInt returns for a
            // missing or bad value is passed straight through.
            get { return Utils.GetConfigInt("CacheTime"); }
        }

        /// <summary>
        /// 无图片时显示的图片地址
        /// </summary>
        public static string NoImage
        {
            get { return Utils.GetConfigString("NoImage") ?? ""; }
        }

        /// <summary>
        /// 站点虚拟目录，以“/”结尾
        /// </summary>
        public static string SitePath
        {
            get { return Utils.GetConfigString("SitePath") ?? "/"; }
        }

        /// <summary>
        /// 上传文件虚拟目录，以“/”结尾
        /// </summary>
        public static string FilesPath
        {
            get { return Utils.GetConfigString("FilesPath") ?? "/Files/"; }
        }
    }
}
