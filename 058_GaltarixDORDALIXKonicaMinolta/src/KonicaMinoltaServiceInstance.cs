namespace Galtarix.DORDALIX.KonicaMinolta
{
    public class KonicaMinoltaServiceInstance
    {
        /// <summary>
        /// The single service hosting object
        /// </summary>
        private static KonicaMinoltaServiceInstance _instance;

        /// <summary>
        /// Member host that hosts the service
        /// </summary>
        private KonicaMinoltaService _kmService;

        /// <summary>
        /// Gets the static instance (only one per app)
        /// </summary>
        /// <returns>The single instance of this class</returns>
        public static KonicaMinoltaServiceInstance GetInstance()
        {
            if (_instance == null)
                _instance = new KonicaMinoltaServiceInstance();
            return _instance;
        }

        /// <summary>
        /// Private so other classes must go through GetInstance.
        /// </summary>
        private KonicaMinoltaServiceInstance()
        {
        }

        /// <summary>
        /// Starts the service host.
        /// </summary>
        public void StartServiceHost()
        {
            // Calling this again acts as a restart: the running service is stopped before its
            // replacement is created and started.
            if (_kmService != null)
                _kmService.StopService();
            _kmService = new KonicaMinoltaService();
            _kmService.StartService();
        }
    }
}
