/*
 * Tests the reporting client's configuration store by saving, loading, opening and deleting named
 * configurations. It also drives the store's internal argument handling through reflection. Each
 * test instance gets its own temporary folder and a fresh id, and records beforehand whether the
 * reporting folder and the index existed. Dispose uses that record to remove only what the test
 * created. Save and the INI setup both stop with PlatformNotSupportedException at the access
 * grant, and the tests go on to check what had been written before it.
 */
using System;
using System.IO;
using System.Reflection;
using Galtarix.Reporting.Configuration.Client;
using Xunit;

namespace Tests.ReportingConfigurationClient
{
    /// <summary>
    /// The reporting client's configuration (031): named configurations indexed in ConfigInfo.xml in
    /// the common data folder (/usr/share under Mono). Save grants everyone access to the files it
    /// wrote through Windows ACLs, which Mono lacks: the tests take the files up to that grant.
    /// The command-line front-end (Arguments, INI file) is internal and its program is not in the
    /// tree, so it is reached by reflection as that program would call it.
    /// </summary>
    public class ReportingConfigurationTests : IDisposable
    {
        /// <summary>
        /// Root of the reporting folders under the common application data folder; Dispose deletes
        /// it only when the test created it.
        /// </summary>
        private static readonly string Reporting = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Galtarix", "Reporting");
        private static readonly string Index = Path.Combine(Reporting, "Client", "Configuration", "ConfigInfo.xml");
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "031_" + Path.GetRandomFileName())).FullName;
        /// <summary>
        /// T followed by the first eight hex digits of a new GUID in upper case. Tests pass it in
        /// lower case and expect the upper-case form back from Load.
        /// </summary>
        private readonly string _id = "T" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        /// <summary>
        /// Captured when the instance is created, before any test saves, so Dispose and the index
        /// assertion know the earlier state.
        /// </summary>
        private readonly bool _indexExisted = File.Exists(Index);
        private readonly bool _reportingExisted = Directory.Exists(Reporting);

        public void Dispose()
        {
            // Deletes the temp folder and everything in it. It then removes either the whole
            // reporting folder if that was new, or only the index if only the index was new.
            Directory.Delete(_folder, true);
            if (!_reportingExisted && Directory.Exists(Reporting))
            {
                Directory.Delete(Reporting, true);
            }
            else if (!_indexExisted && File.Exists(Index))
            {
                File.Delete(Index);
            }
        }

        [Fact]
        public void SavedConfigurationIsLoadedByItsIdAndDeletedWithItsIndexEntry()
        {
            // The id is given in lower case and the URL with spaces around it. Loading must return
            // the upper-case id, the folder and the trimmed URL.
            var config = new Configuration(_folder, _id.ToLower()) { WSAUrl = " http://reports/wsa " };
            SaveUpToTheAccessGrant(config.Save);

            var loaded = Configuration.Load(_id.ToLower());
            Assert.Equal(_id, loaded.ConfigurationID);
            Assert.Equal(_folder, loaded.ConfigurationPath);
            Assert.Equal("http://reports/wsa", loaded.WSAUrl);

            // Delete removes the configuration file and its index entry, after which Load throws
            // IOException.
            Configuration.Delete(_id);
            Assert.False(File.Exists(Path.Combine(_folder, "Reporting.Client.Configuration.xml")));
            Assert.Throws<IOException>(() => Configuration.Load(_id));
            // The last entry takes the index with it.
            Assert.Equal(_indexExisted, File.Exists(Index));
        }

        [Fact]
        public void OpeningRefusesAConfigurationOfANewerVersionOrAMissingFolder()
        {
            // The stored Version attribute must make the constructor throw an Exception whose
            // message mentions a newer version. A folder that does not exist gives IOException
            // instead.
            File.WriteAllText(Path.Combine(_folder, "Reporting.Client.Configuration.xml"),
                "<?xml version='1.0'?><Configuration Version='1.0.0.1'><WSAUrl>http://x</WSAUrl></Configuration>");

            Assert.Contains("newer version", Assert.Throws<Exception>(() => new Configuration(_folder, _id)).Message);
            Assert.Throws<IOException>(() => new Configuration(Path.Combine(_folder, "missing"), _id));
        }

        [Fact]
        public void IniSetupSavesTheSettingsOfItsFile()
        {
            var ini = Ini("setup.ini", _folder);

            // The non-public constructor taking Arguments is invoked with an /INI argument.
            // Reflection wraps its PlatformNotSupportedException in TargetInvocationException, and
            // the INI settings must already be saved by then.
            var setup = Assert.Throws<TargetInvocationException>(() => typeof(Configuration)
                .GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { ArgumentsType }, null)
                .Invoke(new[] { Arguments("/INI=" + ini) }));
            Assert.IsType<PlatformNotSupportedException>(setup.InnerException);

            var loaded = Configuration.Load(_id);
            Assert.Equal(_folder, loaded.ConfigurationPath);
            Assert.Equal("http://reports/wsa", loaded.WSAUrl);
            Configuration.Delete(_id);
        }

        [Fact]
        public void ArgumentValidationRejectsUnknownArgumentsBadCombinationsAndAnIniWithAMissingFolder()
        {
            string message;
            // A good INI with /SILENT passes, and an INI whose LOCATION folder is missing fails
            // with the folder named. /LOCATION with /DELETE is an invalid combination, and the
            // unknown COLOR argument is named in the message.
            Assert.True(Validate(out message, "/INI=" + Ini("good.ini", _folder), "/SILENT"));

            var missing = Path.Combine(_folder, "missing");
            Assert.False(Validate(out message, "/INI=" + Ini("bad.ini", missing)));
            Assert.Contains(missing, message);
            Assert.False(Validate(out message, "/LOCATION=" + _folder, "/DELETE"));
            Assert.Contains("Invalid combination", message);
            Assert.False(Validate(out message, "/ID=x", "/COLOR=red"));
            Assert.Contains("COLOR", message);
        }

        /// <summary>
        /// Arguments is internal, so it is found by its full name in the configuration assembly.
        /// </summary>
        private static Type ArgumentsType => typeof(Configuration).Assembly.GetType("Galtarix.Reporting.Configuration.Client.Arguments");

        private static object Arguments(params string[] args) => Activator.CreateInstance(ArgumentsType, new object[] { args });

        private static bool Validate(out string message, params string[] args)
        {
            // The second slot receives the out message, because Invoke writes out parameters back
            // into the argument array.
            var call = new[] { Arguments(args), null };
            var valid = (bool)typeof(Configuration).GetMethod("ValidateArguments", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, call);
            message = (string)call[1];
            return valid;
        }

        private string Ini(string name, string location)
        {
            var path = Path.Combine(_folder, name);
            // The INI file has a comment line, a Settings section, the location, the lower-case id
            // and a URL with a leading space.
            File.WriteAllText(path, "; reporting client\n[Settings]\nLOCATION=" + location + "\nID=" + _id.ToLower() + "\nWSAURL= http://reports/wsa\n");
            return path;
        }

        /// <summary>
        /// Runs a save and catches only PlatformNotSupportedException, so any other failure still
        /// fails the test.
        /// </summary>
        private static void SaveUpToTheAccessGrant(Action save)
        {
            try
            {
                save();
            }
            catch (PlatformNotSupportedException)
            {
                // File.GetAccessControl: the files are written before it.
            }
        }
    }
}
