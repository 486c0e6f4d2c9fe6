/*
 * Pairs a version string with the folder holding its upgrade scripts, wrapping the given path in a
 * DirectoryInfo when constructed.
 */
using System.IO;

namespace Galtarix.TaldeRo.Install.Common.DataModel
{
    public class DatabaseUpgradeScriptEntity
    {
        public DatabaseUpgradeScriptEntity(string version, string fileLocation)
        {
            this.Version = version;
            // DirectoryInfo does not need the folder to exist; a null path throws
            // ArgumentNullException.
            this.UpgradeScriptLocation = new DirectoryInfo(fileLocation);
        }

        private string version;

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        private DirectoryInfo upgradeScriptLocation;

        public DirectoryInfo UpgradeScriptLocation
        {
            get { return upgradeScriptLocation; }
            set { upgradeScriptLocation = value; }
        }
    }
}
