using Agility.Configuration.DataModel;

namespace Agility.Configuration.OnPremise
{
    public class ConfigurationUtilitySettings
    {
        public ConfigurationUtilitySettings()
        {
            // Every section is created here, so none of them is null after construction.
            // ThreadPool and ThreadPoolCollection are included, unlike in the multi-tenant
            // settings.
            this.CommonSettings = new CommonSettings();
            this.AppSettings = new AppSettings();
            this.CoreWorkerSettings = new CoreWorkerSettings();
            this.WebSettings = new WebSettings();
            this.ExportWorkerSettings = new ExportWorkerSettings();
            this.TSSettings = new TSSettings();
            this.StreamingServiceSettings = new StreamingServiceSettings();
            this.AuthenticationInfo = new AuthenticationInfo();
            this.ThreadPool=new ThreadPool();
            this.ThreadPoolCollection = new ThreadPoolCollection();
        }

         #region Properties
        /// <summary>
        /// This is a private object.
        /// </summary>
        private CommonSettings commonSettings;
        /// <summary>
        /// This object holds common settings.
        /// </summary>
        public CommonSettings CommonSettings
        {
            get
            {
                return commonSettings;
            }
            set
            {
                commonSettings = value;
            }
        }

         /// <summary>
        /// This is a private object.
        /// </summary>
        private AppSettings appSettings;
        /// <summary>
        /// This object holds application level settings.
        /// </summary>
        public AppSettings AppSettings
        {
            get
            {
                return appSettings;
            }
            set
            {
                appSettings = value;
            }
        }

         /// <summary>
        /// This is a private object.
        /// </summary>
        private WebSettings webSettings;
        /// <summary>
        /// This object holds web specific settings.
        /// </summary>
        public WebSettings WebSettings
        {
            get
            {
                return webSettings;
            }
            set
            {
                webSettings = value;
            }
        }

         /// <summary>
        /// This is a private object.
        /// </summary>
        private CoreWorkerSettings coreWorkerSettings;
        /// <summary>
        /// This object holds Core worker specific settings.
        /// </summary>
        public CoreWorkerSettings CoreWorkerSettings
        {
            get
            {
                return coreWorkerSettings;
            }
            set
            {
                coreWorkerSettings = value;
            }
        }
        
         /// <summary>
        /// This is a private object.
        /// </summary>
        private ExportWorkerSettings exportWorkerSettings;
        /// <summary>
        /// This object holds Export worker specific settings.
        /// </summary>
        public ExportWorkerSettings ExportWorkerSettings
        {
            get
            {
                return exportWorkerSettings;
            }
            set
            {
                exportWorkerSettings = value;
            }
        }

        private TSSettings tSSettings;
        public TSSettings TSSettings 
        {
            get
            {
                return tSSettings;
            }
            set
            {
                tSSettings = value;
            }

        }

        /// <summary>
        /// StreamingServiceSettings comes from the DataModel namespace, unlike the other sections,
        /// and is shared with the multi-tenant settings.
        /// </summary>
        public StreamingServiceSettings StreamingServiceSettings { get; set; }

        /// <summary>
        /// This is used to store the credentials info.
        /// </summary>
        public AuthenticationInfo AuthenticationInfo { get; set; }

        /// <summary>
        /// This is used to determine if the user is authenticated or not.
        /// </summary>
        public bool IsAuthorised { get; set; }

        /// <summary>
        /// Set in the constructor but can be replaced or cleared through this setter.
        /// </summary>
        public ThreadPool ThreadPool { get; set; }

        public ThreadPoolCollection ThreadPoolCollection { get; set; }
        #endregion 
    }
}
