/*
 * Runs the configuration editor against a fake install built in a temporary folder and checks what
 * it reads and writes. MakeInstall lays out a Mono registry key for a product and a site
 * web.config, then returns the registry root that every out-of-process test passes as
 * MONO_REGISTRY_PATH. The window tests start the program under xvfb-run, either directly or
 * through a driver compiled by Save that steers the open form by reflection and prints what it
 * sees. The remaining tests load the program's assembly in this process and call its settings,
 * repository and database types directly through dynamic or reflection. Each test uses its own
 * GUID-named root and deletes it at the end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Tests.Common;
using Xunit;

namespace Tests.AgilityConfiguration
{
    /// <summary>
    /// The configuration editor on a multi-tenant install made here: a registry under
    /// MONO_REGISTRY_PATH naming the product and its install location, and the site's web.config.
    /// </summary>
    public class ConfigurationEditorTests
    {
        /// <summary>
        /// Uninstall key path below the registry root; its forward slashes and trailing slash let
        /// Path.Combine nest the product folder under it.
        /// </summary>
        private const string ProductKey = @"LocalMachine/software/microsoft/windows/currentversion/uninstall/";
        private const string MultiTenancyProduct = "{1B4D8462-C8BE-469F-98F6-A6629B6EC62C}";
        private const string TenantManagementProduct = "{A4AADA2F-6662-4467-83E1-8B00E2974C8A}";

        /// <summary>
        /// Returns the registry root, not the install root; the site files land under root/site,
        /// where the registry's InstallLocation points.
        /// </summary>
        private static string MakeInstall(string root, string product = MultiTenancyProduct)
        {
            // Mono's registry keeps keys as lower-case folders; the product code is listed under its
            // own case, as Windows lists it, through a link.
            string keys = Path.Combine(root, "registry", ProductKey);
            // The real data lives in the lower-case folder; the mixed-case name made at the ln
            // step is only a link to it.
            string key = Path.Combine(keys, product.ToLowerInvariant());
            Directory.CreateDirectory(key);
            // InstallLocation is written as root + "/site/", with a trailing slash, so the program
            // can append role folders such as DalsaTix.Web to it.
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values><value name=\"InstallType\" type=\"string\">WebServer</value>" +
                "<value name=\"InstallLocation\" type=\"string\">" + root + "/site/</value>" +
                "<value name=\"DisplayVersion\" type=\"string\">7.8.0</value></values>");
            // WaitForExit makes sure the link exists before any test starts the program; the
            // quotes keep the braces of the product code intact for the shell arguments.
            Process.Start("ln", "-s \"" + product.ToLowerInvariant() + "\" \"" + Path.Combine(keys, product) + "\"").WaitForExit();
            Directory.CreateDirectory(Path.Combine(root, "site", "DalsaTix.Web"));
            File.WriteAllText(Path.Combine(root, "site", "DalsaTix.Web", "web.config"), WebConfig);
            return Path.Combine(root, "registry");
        }

        /// <summary>
        /// Five app settings shared by several tests: TenantDBConnectionString is the one the grid
        /// test expects rendered as Server=db1;Trusted_Connection=Yes;Database=Tenants;, and
        /// MinifyDeployedForms holds the only value="true" (Integrated Security=True differs in
        /// case), which the theory test blanks.
        /// </summary>
        private const string WebConfig =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" +
            "<add key=\"DeploymentType\" value=\"Enterprise\" />" +
            "<add key=\"TenantDBConnectionString\" value=\"Data Source=db1;Initial Catalog=Tenants;Integrated Security=True\" />" +
            "<add key=\"CoreServicesLocation\" value=\"http://localhost/TaldeRo/\" />" +
            "<add key=\"OnlineHelpURL\" value=\"http://localhost/help\" />" +
            "<add key=\"MinifyDeployedForms\" value=\"true\" />" +
            "</appSettings></configuration>";

        [Fact]
        public void Window_opens_on_a_multi_tenant_install_and_reads_its_settings()
        {
            // A fresh GUID-named root per test keeps registry, site, HOME and driver files from
            // clashing between tests.
            string root = Path.Combine(Path.GetTempPath(), "cfg001-" + Guid.NewGuid().ToString("N"));
            string registry = MakeInstall(root);
            // xvfb-run -a picks a free display, so the WinForms window gets an X server even when
            // several tests run at once.
            var info = new ProcessStartInfo("xvfb-run", "-a mono \"" + ProgramRunner.Exe("001_AgilityConfiguration", "Agility.Configuration") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // MONO_IOMAP=all lets Mono map the program's backslash paths and mixed-case names onto
            // this folder layout.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            // HOME is pointed at the root so the program's desktop error log lands at
            // root/Desktop, where the log assertions read it.
            info.EnvironmentVariables["HOME"] = root;
            using (var process = Process.Start(info))
            {
                // A window that opens and waits for the user keeps running, so still running after
                // 10 seconds is the expected outcome; an early exit means a crash.
                bool exited = process.WaitForExit(10000);
                if (!exited)
                {
                    // The program and Xvfb are xvfb-run's children; xvfb-run then cleans up and ends.
                    Process.Start("pkill", "-P " + process.Id).WaitForExit();
                    if (!process.WaitForExit(10000))
                    {
                        // Last resort if xvfb-run has not ended 10 seconds after its children were
                        // killed.
                        process.Kill();
                    }
                }

                // The form read every role's file: those of the roles not installed here (the worker
                // service) are logged on the desktop as unreadable, the site's web.config is not. A
                // failed load would be logged too.
                Assert.False(exited, process.StandardError.ReadToEnd());
                string log = File.ReadAllText(Path.Combine(root, "Desktop", "GaltarixTaldeRoConfigurationEditorToolErrorLog.txt"));
                // The path keeps the program's backslashes, so this matches the entry exactly as
                // the program writes it.
                Assert.Contains(@"CoreWorkerService\DalsaTix.Core.WorkerService.exe.config", log);
                Assert.DoesNotContain("web.config", log);
                Assert.DoesNotContain("failed to load", log);
            }

            Directory.Delete(root, true);
        }

        // Starts the program's Main, sets one property (args 1-3: settings group, property, value)
        // of the window's settings, clicks Save and prints the buttons of the message box that answers.
        private const string SaveDriver = @"using System; using System.Reflection; using System.Windows.Forms;
static class Driver {
    [STAThread] static void Main(string[] args) {
        Assembly program = Assembly.LoadFrom(args[0]);
        Form window = null;
        var closer = new Timer { Interval = 500 };
        closer.Tick += delegate { foreach (Form open in Application.OpenForms) if (window != null && open != window) { foreach (Control c in open.Controls) Console.WriteLine(c.Text); open.Close(); return; } };
        var clicker = new Timer { Interval = 2000 };
        clicker.Tick += delegate {
            if (window != null) { clicker.Stop(); closer.Stop(); window.Close(); return; }
            window = Application.OpenForms[0];
            object settings = window.GetType().GetField(""configurationUtilitySettings"", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            object group = settings.GetType().GetProperty(args[1]).GetValue(settings, null);
            group.GetType().GetProperty(args[2]).SetValue(group, args[3], null);
            ((Button)window.Controls[""btnSave""]).PerformClick();
        };
        closer.Start(); clicker.Start();
        program.EntryPoint.Invoke(null, null);
    }
}";

        [Fact]
        public void Save_in_the_window_keeps_every_other_key_of_the_role_files()
        {
            string root = Path.Combine(Path.GetTempPath(), "cfg001-" + Guid.NewGuid().ToString("N"));
            // The default product is the multi-tenancy one, so the window edits the DalsaTix.Web
            // role files laid out below.
            string registry = MakeInstall(root);
            // The web site's streaming service and executor, each with a key of its own and none of
            // the application settings.
            string streaming = Path.Combine(root, "site", "DalsaTix.Web", "bin", "DalsaTix.StreamingService.exe.config");
            string executor = Path.Combine(root, "site", "DalsaTix.Web", "bin", "DalsaTix.Core.Executor.exe.config");
            Directory.CreateDirectory(Path.GetDirectoryName(streaming));
            File.WriteAllText(streaming, "<configuration><appSettings><add key=\"StreamingKey\" value=\"kept\" /></appSettings><system.serviceModel><services><service name=\"s\"><host><baseAddresses>" +
                "<add baseAddress=\"http://localhost:8081/Streaming/\" /></baseAddresses></host></service></services></system.serviceModel></configuration>");
            File.WriteAllText(executor, "<configuration><appSettings><add key=\"ExecutorKey\" value=\"kept\" /></appSettings></configuration>");

            // Saved: the window asks whether to restart the services.
            Assert.Contains("Yes", Save(root, registry, "WebSettings OnlineHelpURL http://help.example/"));
            string webConfig = File.ReadAllText(Path.Combine(root, "site", "DalsaTix.Web", "web.config"));
            Assert.Contains("key=\"OnlineHelpURL\" value=\"http://help.example/\"", webConfig);
            // A key the change did not touch must survive the rewrite of web.config.
            Assert.Contains("key=\"DeploymentType\" value=\"Enterprise\"", webConfig);
            Assert.Contains("StreamingKey", File.ReadAllText(streaming));
            Assert.Contains("ExecutorKey", File.ReadAllText(executor));
            Directory.Delete(root, true);
        }

        [Fact]
        public void Save_in_the_tenant_management_window_writes_the_mail_user_name()
        {
            // The installer writes the mail user name under SendMailUsername; Mono's appSettings
            // match keys by exact case.
            string root = Path.Combine(Path.GetTempPath(), "cfg001-" + Guid.NewGuid().ToString("N"));
            // The tenant management product code makes MakeInstall register that product instead,
            // so the window works with the TenantManagement site folder.
            string registry = MakeInstall(root, TenantManagementProduct);
            string tmsConfig = Path.Combine(root, "site", "DalsaTix.Web.TenantManagement", "web.config");
            Directory.CreateDirectory(Path.GetDirectoryName(tmsConfig));
            File.WriteAllText(tmsConfig, "<configuration><appSettings><add key=\"MasterTenantDBConnectionString\" value=\"Data Source=db1;Initial Catalog=Master\" />" +
                "<add key=\"SendMailUsername\" value=\"u\" /></appSettings></configuration>");

            // The property is named SendMailUserName with a capital N, while the file's key keeps
            // SendMailUsername.
            Assert.Contains("Yes", Save(root, registry, "TMSSettings SendMailUserName mailer"));
            // The saved value must land on the installer's key spelling, not on a new key in the
            // property's casing.
            Assert.Contains("key=\"SendMailUsername\" value=\"mailer\"", File.ReadAllText(tmsConfig));
            Directory.Delete(root, true);
        }

        // Starts the program's Main and prints each row of the window's settings grids as the grid
        // shows it (name=value), then closes the window.
        private const string RowsDriver = @"using System; using System.Windows.Forms;
static class Driver {
    static void Print(GridItem item) { foreach (GridItem row in item.GridItems) { Console.WriteLine(row.Label + ""="" + row.GetType().GetProperty(""ValueText"").GetValue(row, null)); Print(row); } }
    [STAThread] static void Main(string[] args) {
        var reader = new Timer { Interval = 2000 };
        reader.Tick += delegate {
            reader.Stop();
            foreach (TabPage page in ((TabControl)Application.OpenForms[0].Controls.Find(""tabSettings"", true)[0]).TabPages) {
                GridItem root = ((PropertyGrid)page.Controls[0]).SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                Print(root); }
            Application.OpenForms[0].Close(); };
        reader.Start();
        System.Reflection.Assembly.LoadFrom(args[0]).EntryPoint.Invoke(null, null);
    }
}";

        [Fact]
        public void The_multi_tenant_window_shows_the_tenant_database_connection_and_no_key_list()
        {
            string root = Path.Combine(Path.GetTempPath(), "cfg001-" + Guid.NewGuid().ToString("N"));
            // An empty setting leaves the driver with only args[0]; RowsDriver reads no other
            // argument and just prints every grid row.
            string rows = Save(root, MakeInstall(root), string.Empty, RowsDriver);

            // The row shows the connection string rebuilt from the web.config's Data Source,
            // Initial Catalog and Integrated Security=True.
            Assert.Contains("TenantDBConnectionString=Server=db1;Trusted_Connection=Yes;Database=Tenants;", rows);
            Assert.DoesNotContain("KeyNames", rows);
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Compiles the given driver source to root/driver.exe, runs it under xvfb-run with the
        /// program's path as args[0] followed by the setting words, and returns everything the
        /// driver printed.
        /// </summary>
        private static string Save(string root, string registry, string setting, string driver = SaveDriver)
        {
            var parameters = new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll" }, Path.Combine(root, "driver.exe")) { GenerateExecutable = true };
            // A driver that fails to compile fails the test here instead of producing an empty
            // output later.
            Assert.False(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters, driver).Errors.HasErrors);
            var info = new ProcessStartInfo("xvfb-run", "-a mono \"" + parameters.OutputAssembly + "\" \"" + ProgramRunner.Exe("001_AgilityConfiguration", "Agility.Configuration") + "\" " + setting)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            info.EnvironmentVariables["HOME"] = root;
            using (var process = Process.Start(info))
            {
                // Standard output is read asynchronously before waiting, so a full pipe cannot
                // block the child while this side waits for it to exit.
                var output = process.StandardOutput.ReadToEndAsync();
                // After 60 seconds the driver and Xvfb, the children of xvfb-run, are killed so
                // the wrapper ends and the output stream closes.
                if (!process.WaitForExit(60000))
                {
                    Process.Start("pkill", "-P " + process.Id).WaitForExit();
                }

                // Result blocks until the output stream closes and returns whatever was printed up
                // to then.
                return output.Result;
            }
        }

        [Fact]
        public void Web_settings_are_read_from_and_written_to_the_web_config()
        {
            // Run in this process, paths keep the program's backslashes: without MONO_IOMAP they are
            // part of the file name, with it they separate folders; the folders serve the second case.
            string root = Path.Combine(Path.GetTempPath(), "cfg001-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "site", "DalsaTix.Web"));
            // Without MONO_IOMAP, this backslash name is a single file directly in root, which is
            // the name the program opens when it runs in this process.
            string webConfig = Path.Combine(root, @"site\DalsaTix.Web\web.config");
            File.WriteAllText(webConfig, WebConfig);

            Assembly program = Assembly.LoadFrom(ProgramRunner.Exe("001_AgilityConfiguration", "Agility.Configuration"));
            // The types are created by name and held as dynamic, so their members are reached at
            // run time without a compile-time reference to the program.
            dynamic settings = Activator.CreateInstance(program.GetType("Agility.Configuration.OnPremiseMultiTenancy.ConfigurationUtilitySettings"));
            dynamic install = Activator.CreateInstance(program.GetType("Agility.Configuration.DataModel.InstallConfiguration"));
            // Set without a trailing separator, unlike the on-premise case in the theory below.
            install.InstallLocationKTA = Path.Combine(root, "site");
            // The repository receives both objects and reads into and writes from the same
            // settings instance the assertions inspect.
            dynamic repository = Activator.CreateInstance(program.GetType("Agility.Configuration.OnPremiseMultiTenancy.ConfigurationRepository"), (object)settings, (object)install);

            repository.ReadWebSettings();
            Assert.Equal("http://localhost/help", (string)settings.WebSettings.OnlineHelpURL);
            Assert.True((bool)settings.WebSettings.MinifyDeployedForms);

            settings.WebSettings.OnlineHelpURL = "http://help.example/";
            settings.WebSettings.MinifyDeployedForms = false;
            repository.WriteWebSettings();

            string written = File.ReadAllText(webConfig);
            Assert.Contains("key=\"OnlineHelpURL\" value=\"http://help.example/\"", written);
            // A bool written back is formatted by ToString, so false appears as "False" with a
            // capital F.
            Assert.Contains("key=\"MinifyDeployedForms\" value=\"False\"", written);
            Directory.Delete(root, true);
        }

        [Theory]
        [InlineData("OnPremise")]
        [InlineData("OnPremiseMultiTenancy")]
        public void Web_settings_after_an_empty_minify_flag_are_still_read(string role)
        {
            // An empty MinifyDeployedForms value does not parse as a boolean; the help URL and the
            // allowed origins are read all the same.
            string root = Path.Combine(Path.GetTempPath(), "cfg001-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "site", "DalsaTix.Web"));
            // Only MinifyDeployedForms matches value="true", so that one value becomes empty and
            // every other key is unchanged.
            File.WriteAllText(Path.Combine(root, @"site\DalsaTix.Web\web.config"), WebConfig.Replace("value=\"true\"", "value=\"\""));

            Assembly program = Assembly.LoadFrom(ProgramRunner.Exe("001_AgilityConfiguration", "Agility.Configuration"));
            // Both roles provide a ConfigurationUtilitySettings and a ConfigurationRepository
            // under their own namespace, which is what makes the role name the only varying part.
            dynamic settings = Activator.CreateInstance(program.GetType("Agility.Configuration." + role + ".ConfigurationUtilitySettings"));
            dynamic install = Activator.CreateInstance(program.GetType("Agility.Configuration.DataModel.InstallConfiguration"));
            // The on-premise repository joins the install location and the file path with no separator.
            install.InstallLocationKTA = Path.Combine(root, "site") + (role == "OnPremise" ? "\\" : string.Empty);
            dynamic repository = Activator.CreateInstance(program.GetType("Agility.Configuration." + role + ".ConfigurationRepository"), (object)settings, (object)install);

            repository.ReadWebSettings();
            // Reaching the help URL shows that a bad boolean earlier in the read did not stop the
            // remaining settings.
            Assert.Equal("http://localhost/help", (string)settings.WebSettings.OnlineHelpURL);
            Directory.Delete(root, true);
        }

        [Fact]
        public void A_connection_string_with_spaces_and_SSPI_is_read_as_a_trusted_connection()
        {
            Assembly program = Assembly.LoadFrom(ProgramRunner.Exe("001_AgilityConfiguration", "Agility.Configuration"));
            // The string differs from WebConfig's by the spaces after each semicolon and by SSPI
            // in place of True.
            object database = Activator.CreateInstance(program.GetType("Agility.Configuration.DataModel.DatabaseEntity"), "Data Source=db1; Initial Catalog=Tenants; Integrated Security=SSPI");

            // The entity renders in its own Server, Trusted_Connection, Database form whatever the
            // input spelling.
            Assert.Equal("Server=db1;Trusted_Connection=Yes;Database=Tenants;", database.ToString());
        }

        [Fact]
        public void Streaming_settings_with_a_base_address_key_in_app_settings_are_read()
        {
            // The base address comes from the service's baseAddresses; an appSettings key of the
            // same name does not stop the read.
            string root = Path.Combine(Path.GetTempPath(), "cfg001-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            string streaming = Path.Combine(root, "DalsaTix.StreamingService.exe.config");
            File.WriteAllText(streaming, "<configuration><appSettings><add key=\"baseAddress\" value=\"http://other:9/\" /></appSettings><system.serviceModel><services><service name=\"s\"><host><baseAddresses>" +
                "<add baseAddress=\"http://localhost:8081/Streaming/\" /></baseAddresses></host></service></services></system.serviceModel></configuration>");

            Assembly program = Assembly.LoadFrom(ProgramRunner.Exe("001_AgilityConfiguration", "Agility.Configuration"));
            // The base repository is created with no arguments; ReadSettings takes the key names
            // and the file path and returns the values by key.
            dynamic repository = Activator.CreateInstance(program.GetType("Agility.Configuration.Repository.ConfigurationRepositoryBase"));
            System.Collections.Generic.Dictionary<string, string> read = repository.ReadSettings(new[] { "baseAddress" }, streaming);

            Assert.Equal("http://localhost:8081/", read["baseAddress"]);
            Directory.Delete(root, true);
        }
    }
}
