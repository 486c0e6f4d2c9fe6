namespace DalsaTix.Common
{
    /// <summary>
    /// ServerMode
    /// </summary>
    public enum ServerMode
    {
	    /// <summary>
        /// WebServer
        /// </summary>
        WebServer,

	    /// <summary>
        /// WebAppServer
        /// </summary>
        WebAppServer,

        /// <summary>
        /// AppServer
        /// </summary>
        AppServer,
        Executable,
        Installation,
        WebFarmLeader,
    }
}
