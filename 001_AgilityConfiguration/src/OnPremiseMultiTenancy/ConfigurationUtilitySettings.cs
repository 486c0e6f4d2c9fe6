/*
 * Groups the multitenancy settings objects under one root. The constructor creates seven of them,
 * and nothing here depends on their order. ThreadPool and ThreadPoolCollection are not created, so
 * they stay null until a caller sets them.
 */
using Agility.Configuration.DataModel;

namespace Agility.Configuration.OnPremiseMultiTenancy
{
    public class ConfigurationUtilitySettings
    {
        public ConfigurationUtilitySettings()
        {
            this.AppSettings = new AppSettings();
            this.CommonSettings = new CommonSettings();
            this.CoreWorkerSettings = new CoreWorkerSettings();
            this.StreamingServiceSettings = new StreamingServiceSettings();
            this.TMSSettings = new TMSSettings();
            this.TSSettings = new TSSettings();
            this.WebSettings = new WebSettings();
        }

        /// <summary>
        /// Every property has a public setter, so a caller can replace a whole group, including
        /// with null.
        /// </summary>
        public CommonSettings CommonSettings { get; set; }
        public AppSettings AppSettings { get; set; }
        public WebSettings WebSettings { get; set; }
        public CoreWorkerSettings CoreWorkerSettings { get; set; }
        public TMSSettings TMSSettings { get; set; }
        public TSSettings TSSettings { get; set; }
        public StreamingServiceSettings StreamingServiceSettings { get; set; }
        public ThreadPool ThreadPool { get; set; }
        public ThreadPoolCollection ThreadPoolCollection { get; set; }
    }
}
