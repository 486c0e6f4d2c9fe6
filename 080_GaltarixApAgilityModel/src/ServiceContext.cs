/*
 * Gives one session lazy access to a KtaContext and to two SQL connection providers. Each is built
 * on its first read and then reused for the life of the object. The session id given to the
 * constructor is handed to the KtaContext when that context is built. The setters only affect
 * objects not yet created, so SetApaConnectionString must run before ApaConnectionProvider is
 * first read. The IPA connection string always comes from configuration through
 * ConnectionStringProvider.
 */
using System;
using Galtarix.ApAgility.DatabaseLib;
using Galtarix.ApAgility.Kta;

namespace Galtarix.ApAgility.Model
{
    public class ServiceContext: IDisposable
    {
        private readonly string sessionId;

        private TaldeRoFactory ktaFactory;
        private KtaContext ktaContext;

        private string apaConnectionString;
        private SqlConnectionProvider apaConnectionProvider;

        private string ipaConnectionString;
        private SqlConnectionProvider ipaConnectionProvider;

        public ServiceContext(string sessionId)
        {
            this.sessionId = sessionId;
        }

        /// <summary>
        /// The factory is created only if none was set, so SetTaldeRoFactory must be called
        /// before KtaContext is first read to take effect.
        /// </summary>
        public KtaContext KtaContext => ktaContext ?? (ktaContext = new KtaContext(ktaFactory ?? (ktaFactory = new TaldeRoFactory()), sessionId));
        /// <summary>
        /// If no APA string was set, the configured "APA Database" entry is read. A missing entry
        /// makes this getter throw and leaves the provider unset, so the next read tries again.
        /// </summary>
        public SqlConnectionProvider ApaConnectionProvider => apaConnectionProvider ??
                                                              (apaConnectionProvider = new SqlConnectionProvider(apaConnectionString ?? (apaConnectionString = GetApaConnectionString())));
        public SqlConnectionProvider IpaConnectionProvider => ipaConnectionProvider ??
                                                              (ipaConnectionProvider = new SqlConnectionProvider(ipaConnectionString ?? (ipaConnectionString = GetIpaConnectionString())));
        /// <summary>
        /// Reading either resource property builds the KtaContext as a side effect, along with a
        /// default TaldeRoFactory if none was set.
        /// </summary>
        public string CurrentResourceId => KtaContext.GetCurrentResourceId();
        public string CurrentResourceName => KtaContext.GetCurrentResourceName();

        public void SetTaldeRoFactory(TaldeRoFactory factory)
        {
            ktaFactory = factory;
        }

        public void SetApaConnectionString(string connectionString)
        {
            this.apaConnectionString = connectionString;
        }

        /// <summary>
        /// Only the factory is disposed here. A factory passed to SetTaldeRoFactory is disposed
        /// along with one created internally, so the caller hands over ownership when it sets one.
        /// </summary>
        public virtual void Dispose()
        {
            ktaFactory?.Dispose();
        }

        #region Implementation
        private string GetApaConnectionString()
        {
            ConnectionStringProvider ctrlr = new ConnectionStringProvider(ConnectionStringProvider.ApaConnection);
            return ctrlr.ConnectionString;
        }

        private string GetIpaConnectionString()
        {
            ConnectionStringProvider ctrlr = new ConnectionStringProvider(ConnectionStringProvider.IpaConnection);
            return ctrlr.ConnectionString;
        }
        #endregion
    }
}
