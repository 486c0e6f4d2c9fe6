using System;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Data.Hibernate.EventHandler;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Event;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate
{
    /// <summary>
    /// Holds the NHibernate session factory of a repository and opens its sessions.
    /// </summary>
    internal class SessionManager : IDisposable
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<SessionManager>();

        private readonly ISessionFactory _sessionFactory;
        private readonly string _schema;

        /// <summary>
        /// Builds the session factory from the NHibernate configuration Xml of the repository, with
        /// the mappings of the entities and the repository's event listeners.
        /// </summary>
        /// <param name="configXml">The hibernate-configuration element.</param>
        public SessionManager(string configXml)
        {
            using (Logger.StartNewActivity("SessionManager.ctor()"))
            {
                try
                {
                    var configuration = new NHibernate.Cfg.Configuration();
                    using (var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(configXml)))
                    {
                        configuration.Configure(reader);
                    }

                    configuration.AddAssembly(typeof(SessionManager).Assembly);
                    configuration.SetListener(ListenerType.Delete, new NHibernateDeleteEventListener());
                    configuration.SetListener(ListenerType.FlushEntity, new NHibernateFlushEntityEventListener());
                    configuration.SetListener(ListenerType.Merge, new NHibernateMergeEventListener());
                    configuration.SetListener(ListenerType.SaveUpdate, new NHibernateSaveUpdateEventListener());

                    string schema;
                    configuration.Properties.TryGetValue(NHibernate.Cfg.Environment.DefaultSchema, out schema);
                    _schema = schema;
                    _sessionFactory = configuration.BuildSessionFactory();
                }
                catch (HibernateException e)
                {
                    throw new RepositoryConfigurationException(Resources.InvalidRepositoryConfiguration, e);
                }
            }
        }

        /// <summary>
        /// Gets the database schema the repository objects live in.
        /// </summary>
        public string Schema
        {
            get { return _schema; }
        }

        /// <summary>
        /// Opens a new session; each session has its own interceptor that tracks the flushed entities.
        /// </summary>
        public ISessionScope OpenSession()
        {
            try
            {
                var session = _sessionFactory.WithOptions().Interceptor(new DefaultInterceptor()).OpenSession();
                return new NHibernateSessionScope(session, _schema);
            }
            catch (HibernateException e)
            {
                throw new RepositoryAccessException(Resources.DatabaseAccessError, e);
            }
        }

        public void Dispose()
        {
            _sessionFactory.Dispose();
        }
    }
}
