// Stands in for IIS administration (Microsoft.Web.Administration), which no registry serves and
// whose host (IIS) can't run here. The server's sites, application pools and configuration
// sections live in memory for the process: a machine without IIS starts with none, and changes
// made through one ServerManager are seen by the next.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting,
        Started,
        Stopping,
        Stopped,
        Unknown
    }

    public enum ManagedPipelineMode
    {
        Integrated,
        Classic
    }

    public enum ProcessModelIdentityType
    {
        LocalSystem,
        LocalService,
        NetworkService,
        SpecificUser,
        ApplicationPoolIdentity
    }

    public sealed class ServerManager : IDisposable
    {
        private static readonly SiteCollection AllSites = new SiteCollection();
        private static readonly ApplicationPoolCollection AllPools = new ApplicationPoolCollection();
        private static readonly Configuration HostConfiguration = new Configuration();
        private static readonly Dictionary<string, Configuration> WebConfigurations = new Dictionary<string, Configuration>(StringComparer.OrdinalIgnoreCase);

        public SiteCollection Sites
        {
            get { return AllSites; }
        }

        public ApplicationPoolCollection ApplicationPools
        {
            get { return AllPools; }
        }

        public Configuration GetApplicationHostConfiguration()
        {
            return HostConfiguration;
        }

        public Configuration GetWebConfiguration(string siteName)
        {
            lock (WebConfigurations)
            {
                Configuration configuration;
                if (!WebConfigurations.TryGetValue(siteName, out configuration))
                {
                    configuration = new Configuration();
                    WebConfigurations[siteName] = configuration;
                }

                return configuration;
            }
        }

        /// <summary>Changes are kept as they are made; there is no IIS to write them to.</summary>
        public void CommitChanges()
        {
        }

        public void Dispose()
        {
        }
    }

    public class Site
    {
        public Site(string name)
        {
            Name = name;
            Applications = new ApplicationCollection();
            Bindings = new BindingCollection();
        }

        public string Name { get; set; }

        public ApplicationCollection Applications { get; private set; }

        public BindingCollection Bindings { get; private set; }
    }

    public class SiteCollection : IEnumerable<Site>
    {
        private readonly List<Site> sites = new List<Site>();

        public Site this[string name]
        {
            get { return sites.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public Site Add(string name)
        {
            var site = new Site(name);
            sites.Add(site);
            return site;
        }

        public IEnumerator<Site> GetEnumerator()
        {
            return sites.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Application
    {
        private readonly Configuration configuration = new Configuration();

        public string Path { get; set; }

        public string PhysicalPath { get; set; }

        public string ApplicationPoolName { get; set; }

        public Configuration GetWebConfiguration()
        {
            return configuration;
        }
    }

    public class ApplicationCollection : IEnumerable<Application>
    {
        private readonly List<Application> applications = new List<Application>();

        public Application this[string path]
        {
            get { return applications.FirstOrDefault(a => string.Equals(a.Path, path, StringComparison.OrdinalIgnoreCase)); }
        }

        public Application this[int index]
        {
            get { return applications[index]; }
        }

        public Application Add(string path, string physicalPath)
        {
            var application = new Application { Path = path, PhysicalPath = physicalPath };
            applications.Add(application);
            return application;
        }

        public void Remove(Application application)
        {
            applications.Remove(application);
        }

        public bool Contains(Application application)
        {
            return applications.Contains(application);
        }

        public IEnumerator<Application> GetEnumerator()
        {
            return applications.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Binding
    {
        public Binding(string protocol, IPEndPoint endPoint, string host)
        {
            Protocol = protocol;
            EndPoint = endPoint;
            Host = host;
        }

        public string Protocol { get; set; }

        public IPEndPoint EndPoint { get; set; }

        public string Host { get; set; }
    }

    public class BindingCollection : IEnumerable<Binding>
    {
        private readonly List<Binding> bindings = new List<Binding>();

        public Binding Add(Binding binding)
        {
            bindings.Add(binding);
            return binding;
        }

        public IEnumerator<Binding> GetEnumerator()
        {
            return bindings.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ApplicationPoolProcessModel
    {
        public ApplicationPoolProcessModel()
        {
            IdentityType = ProcessModelIdentityType.ApplicationPoolIdentity;
            IdleTimeout = TimeSpan.FromMinutes(20);
        }

        public ProcessModelIdentityType IdentityType { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public TimeSpan IdleTimeout { get; set; }

        /// <summary>
        /// Left at zero here, while a pool that IIS creates has maxProcesses 1 by default.
        /// </summary>
        public long MaxProcesses { get; set; }
    }

    public class ApplicationPool
    {
        public ApplicationPool(string name)
        {
            Name = name;
            State = ObjectState.Stopped;
            ProcessModel = new ApplicationPoolProcessModel();
        }

        public string Name { get; set; }

        public ObjectState State { get; private set; }

        /// <summary>
        /// False unless set here, while a pool that IIS creates has autoStart true by default.
        /// </summary>
        public bool AutoStart { get; set; }

        public ManagedPipelineMode ManagedPipelineMode { get; set; }

        public string ManagedRuntimeVersion { get; set; }

        public ApplicationPoolProcessModel ProcessModel { get; private set; }

        /// <summary>
        /// The state changes at once and the call never fails. IIS may return Starting or throw
        /// when the pool cannot be started.
        /// </summary>
        public ObjectState Start()
        {
            State = ObjectState.Started;
            return State;
        }

        public ObjectState Stop()
        {
            State = ObjectState.Stopped;
            return State;
        }
    }

    public class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        private readonly List<ApplicationPool> pools = new List<ApplicationPool>();

        public ApplicationPool this[string name]
        {
            get { return pools.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public ApplicationPool Add(string name)
        {
            var pool = new ApplicationPool(name);
            pools.Add(pool);
            return pool;
        }

        public void Remove(ApplicationPool pool)
        {
            pools.Remove(pool);
        }

        public IEnumerator<ApplicationPool> GetEnumerator()
        {
            return pools.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A configuration file: its sections by path and location.</summary>
    public class Configuration
    {
        private readonly Dictionary<string, ConfigurationSection> sections = new Dictionary<string, ConfigurationSection>(StringComparer.OrdinalIgnoreCase);

        public string[] GetLocationPaths()
        {
            lock (sections)
            {
                // A location path is listed as soon as any section has been read under it, even if
                // nothing was set. For example, GetSection("system.webServer/security", "Default
                // Web Site/app") stores the key "Default Web Site/app|system.webServer/security",
                // so "Default Web Site/app" appears here. In IIS, only a location tag in the file
                // is listed.
                return sections.Keys.Select(k => k.Substring(0, k.IndexOf('|'))).Where(l => l.Length > 0).Distinct().ToArray();
            }
        }

        public void RemoveLocationPath(string locationPath)
        {
            lock (sections)
            {
                foreach (string key in sections.Keys.Where(k => k.StartsWith(locationPath + "|", StringComparison.OrdinalIgnoreCase)).ToList())
                {
                    sections.Remove(key);
                }
            }
        }

        public ConfigurationSection GetSection(string sectionPath)
        {
            return GetSection(sectionPath, string.Empty);
        }

        /// <summary>
        /// Any section path is accepted and created empty on first use.
        /// Microsoft.Web.Administration throws for a section with no declaration in the schema.
        /// </summary>
        public ConfigurationSection GetSection(string sectionPath, string locationPath)
        {
            lock (sections)
            {
                string key = locationPath + "|" + sectionPath;
                ConfigurationSection section;
                if (!sections.TryGetValue(key, out section))
                {
                    section = new ConfigurationSection(sectionPath.Split('/').Last());
                    sections[key] = section;
                }

                return section;
            }
        }
    }

    public class ConfigurationAttribute
    {
        internal ConfigurationAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public object Value { get; set; }
    }

    public class ConfigurationAttributeCollection
    {
        private readonly Dictionary<string, ConfigurationAttribute> attributes = new Dictionary<string, ConfigurationAttribute>(StringComparer.OrdinalIgnoreCase);

        public ConfigurationAttribute this[string name]
        {
            get
            {
                ConfigurationAttribute attribute;
                // Any attribute name is accepted and created with a null value, with no schema
                // default. Microsoft.Web.Administration throws for an attribute the element's
                // schema does not define.
                if (!attributes.TryGetValue(name, out attribute))
                {
                    attribute = new ConfigurationAttribute(name);
                    attributes[name] = attribute;
                }

                return attribute;
            }
        }
    }

    public class ConfigurationElement
    {
        private ConfigurationElementCollection collection;

        public ConfigurationElement(string elementTagName)
        {
            ElementTagName = elementTagName;
            Attributes = new ConfigurationAttributeCollection();
        }

        public string ElementTagName { get; private set; }

        public ConfigurationAttributeCollection Attributes { get; private set; }

        public object this[string attributeName]
        {
            get { return GetAttributeValue(attributeName); }
            set { SetAttributeValue(attributeName, value); }
        }

        public ConfigurationAttribute GetAttribute(string attributeName)
        {
            return Attributes[attributeName];
        }

        public object GetAttributeValue(string attributeName)
        {
            return Attributes[attributeName].Value;
        }

        public void SetAttributeValue(string attributeName, object value)
        {
            Attributes[attributeName].Value = value;
        }

        public ConfigurationElementCollection GetCollection()
        {
            return collection ?? (collection = new ConfigurationElementCollection(ElementTagName));
        }
    }

    public class ConfigurationSection : ConfigurationElement
    {
        public ConfigurationSection(string elementTagName)
            : base(elementTagName)
        {
        }
    }

    public class ConfigurationElementCollection : ConfigurationElement, IEnumerable<ConfigurationElement>
    {
        private readonly List<ConfigurationElement> elements = new List<ConfigurationElement>();

        public ConfigurationElementCollection(string elementTagName)
            : base(elementTagName)
        {
        }

        public int Count
        {
            get { return elements.Count; }
        }

        public ConfigurationElement CreateElement(string elementTagName)
        {
            return new ConfigurationElement(elementTagName);
        }

        public ConfigurationElement Add(ConfigurationElement element)
        {
            elements.Add(element);
            return element;
        }

        public IEnumerator<ConfigurationElement> GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
