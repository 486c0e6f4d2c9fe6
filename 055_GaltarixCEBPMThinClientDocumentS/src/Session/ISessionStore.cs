namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    using System;

    /// <summary>
    /// Session Store Interface
    /// </summary>
    public interface ISessionStore : IDisposable
    {
        /// <summary>
        /// Puts data in memory
        /// </summary>
        /// <param name="sessionData">Session Data</param>
        /// <param name="errorIfExists">Indicate if an error has to be raised</param>
        /// <param name="commitOnlyToMemoryCache">Indicate if commit has to be done to memory</param>
        void Put(SessionData sessionData, bool errorIfExists = true, bool commitOnlyToMemoryCache = false);
        
        /// <summary>
        /// Puts data in memory
        /// </summary>
        /// <param name="sessionData">Updatable Session Data</param>
        /// <param name="errorIfExists">Indicate if an error has to be raised</param>
        /// <param name="commitOnlyToMemoryCache">Indicate if commit has to be done to memory</param>
        void Put(UpdatableSessionData sessionData, bool errorIfExists = true, bool commitOnlyToMemoryCache = false);

        /// <summary>
        /// Retrieves data from memory
        /// </summary>
        /// <param name="batchId">Batch identifier</param>
        /// <returns>BatchSession instance</returns>
        SessionData Get(string batchId);

        /// <summary>
        /// Retrieves data from memory
        /// </summary>
        /// <param name="id">Batch identifier</param>
        /// <returns>It retrieves the UpdatableSessionData.</returns>
        UpdatableSessionData GetUpdatableSessionData(string id);

        /// <summary>
        /// Removes data from memory
        /// </summary>
        /// <param name="batchId">Batch identifier</param>
        void Remove(string batchId);
        
        /// <summary>
        /// Removes data from memory
        /// </summary>
        /// <param name="sessionData">Session Data</param>
        void Remove(SessionData sessionData);

        /// <summary>
        /// Retrieves session data from the given session identifier.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <returns>It retrieves the SessionData.</returns>
        SessionData GetBySessionId(string sessionId);
    }
}
