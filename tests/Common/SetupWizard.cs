using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// The setup launchers' (070, 071) wizards under a test: an earlier release in Mono's registry
    /// and a driver that starts a launcher and clicks its Next button.
    /// </summary>
    public static class SetupWizard
    {
        // Starts the setup's Main (args[0]) from the driver's folder, the start-up path where its copy
        // of ProductInfo.xml is, and clicks Next on as many pages as args[1] says (the services run as
        // Local System; the check boxes named by the further arguments are ticked). Assemblies that
        // only a name leads to (the reader of the pages' resources) are loaded from the setup's folder.
        private const string NextDriver = @"using System.Reflection; using System.Windows.Forms;
static class Driver {
    [System.STAThread] static void Main(string[] args) {
        Assembly program = Assembly.LoadFrom(args[0]);
        System.AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => {
            string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(args[0]), new AssemblyName(e.Name).Name + "".dll"");
            return System.IO.File.Exists(file) ? Assembly.LoadFrom(file) : null; };
        int clicks = 0;
        var clicker = new Timer { Interval = 2000 };
        clicker.Tick += delegate { foreach (Form open in Application.OpenForms) if (open.Controls[""NextButton""] != null) {
            Control page = open.Controls[""contentPanel""];
            if (page != null) foreach (Control option in page.Controls) {
                if (option.Text == ""Local System"") ((RadioButton)option).Checked = true;
                if (option is CheckBox && System.Array.IndexOf(args, option.Text) > 1) ((CheckBox)option).Checked = true; }
            if (++clicks == int.Parse(args[1])) clicker.Stop();
            ((Button)open.Controls[""NextButton""]).PerformClick(); return; } };
        clicker.Start();
        program.EntryPoint.Invoke(null, new object[] { new string[0] });
    }
}";

        /// <summary>
        /// Writes release 6.5.0.0 of the product code, installed in the folder given, into the registry
        /// folder as Mono's registry keeps it: the key under its lower-case folder, listed under the
        /// code's own case through a link (two folders would make MONO_IOMAP write values.xml into either).
        /// </summary>
        public static void InstallEarlierRelease(string registry, string productCode, string installLocation)
        {
            string keys = Path.Combine(registry, "LocalMachine/software/microsoft/windows/currentversion/uninstall");
            Directory.CreateDirectory(Path.Combine(keys, productCode.ToLowerInvariant()));
            File.WriteAllText(Path.Combine(keys, productCode.ToLowerInvariant(), "values.xml"),
                "<values><value name=\"InstallLocation\" type=\"string\">" + installLocation + "/</value>" +
                "<value name=\"DisplayVersion\" type=\"string\">6.5.0.0</value></values>");
            Process.Start("ln", "-s " + productCode.ToLowerInvariant() + " \"" + Path.Combine(keys, productCode) + "\"").WaitForExit();
        }

        /// <summary>
        /// Writes into the registry folder what a Windows server with IIS holds and the prerequisite
        /// page checks: .NET Framework 4.8 and IIS 10.
        /// </summary>
        public static void InstallHostPrerequisites(string registry)
        {
            string keys = Path.Combine(registry, "LocalMachine/software/microsoft");
            Directory.CreateDirectory(Path.Combine(keys, "net framework setup/ndp/v4/full"));
            File.WriteAllText(Path.Combine(keys, "net framework setup/ndp/v4/full/values.xml"), "<values><value name=\"Release\" type=\"int\">528040</value></values>");
            Directory.CreateDirectory(Path.Combine(keys, "inetstp"));
            File.WriteAllText(Path.Combine(keys, "inetstp/values.xml"), "<values><value name=\"MajorVersion\" type=\"int\">10</value></values>");
        }

        /// <summary>Compiles the driver (or the one given) into the folder given, beside a copy of the setup's ProductInfo.xml.</summary>
        public static string CompileNextDriver(string folder, string setupExe, string driver = NextDriver)
        {
            File.Copy(Path.Combine(Path.GetDirectoryName(setupExe), "ProductInfo.xml"), Path.Combine(folder, "ProductInfo.xml"));
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll" }, Path.Combine(folder, "driver.exe")) { GenerateExecutable = true };
            Assert.False(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters, driver).Errors.HasErrors);
            return parameters.OutputAssembly;
        }
    }
}
