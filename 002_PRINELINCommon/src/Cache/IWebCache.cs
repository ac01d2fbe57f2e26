namespace PRINELIN.Common.Cache
{
    /// <summary>
    /// Stores, reads and removes values in application-wide and per-user session state.
    /// </summary>
    public interface IWebCache
    {
        #region Application

        /// <summary>
        /// Get Application
        /// </summary>
        object GetApplication(string key);

        /// <summary>
        /// Set Application
        /// </summary>
        void SetApplication(string key, object obj);

        /// <summary>
        /// Remove Application
        /// </summary>
        void RemoveApplication(string key);

        #endregion // Application

        #region Session

        /// <summary>
        /// Get Session
        /// </summary>
        object GetSession(string key);

        /// <summary>
        /// Set Session
        /// </summary>
        void SetSession(string key, object obj);

        /// <summary>
        /// Remove Session
        /// </summary>
        void RemoveSession(string key);

        #endregion // Session
    }
}
