using System;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The install steps shared by the installers of every edition: files, services, web
    /// applications, configuration files, databases and licences of one install.
    /// </summary>
    public class InstallHelper
    {
        private readonly ConfigurationEntity installData;
        private readonly IInstaller installer;

        public InstallHelper(ConfigurationEntity installData, IInstaller installer)
        {
            this.installData = installData;
            this.installer = installer;
        }
    }
}
