/*
 * Builds strong-name evidence for the DLLs that sit next to the calling assembly and carry a
 * public key token from a fixed allow-list. GetFullyTrustAssembliesStrongNames drives the process:
 * it lists the DLLs, reads their assembly names without loading them, and keeps only those whose
 * token is on the list. It then turns each kept name into StrongName evidence, reusing an assembly
 * already loaded from that folder or else loading it into the current AppDomain. Files that fail
 * with the listed load, argument or security errors are skipped rather than ending the scan.
 * GetPartiallyTrustedAssemblies is separate and returns fixed name and public key strings.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Policy;
using System;

namespace DalsaTix.Common.ScriptSecurity
{
    /// <summary>
    /// Typically used to locate the "trusted assemblies" for use within an AppDomain.
    /// </summary>
    [Serializable()]
    [SecuritySafeCritical]
    public static class TrustedAssemblyProcessor
    {
        /// <summary>
        /// Gets the trusted assemblies strong names.
        /// </summary>
        /// <returns>List&lt;StrongName&gt;.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "log")]
        public static List<StrongName> GetFullyTrustAssembliesStrongNames()
        {
            // The folder comes from the assembly that called this method, not from this class's
            // own assembly. CodeBase is a file URI, so LocalPath turns it into a plain path before
            // its directory is taken.
            string parentDomainPath = Path.GetDirectoryName(new Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath);
            // Only the top folder is searched, and the results are full paths. An empty folder
            // gives an empty list at every later step.
            string[] dlls = Directory.GetFiles(parentDomainPath, "*.dll");
            // The allow-list is built anew on each call. Each candidate token is compared against
            // it by exact string match.
            string[] publicTokens = GetPublicTokenFilterForTrustedAssemblies();
            // This step reads metadata only. No assembly is loaded here, so filtering costs little
            // even for DLLs that are later rejected.
            List<AssemblyName> assemblyNames = GetTrustedAssemblyNames(dlls, publicTokens, parentDomainPath);
            // Only this step may load assemblies into the current AppDomain. Those loads stay in
            // place after the method returns.
            return GetTrustedAssembliesStrongName(assemblyNames, parentDomainPath);
        }

        /// <summary>
        /// Returns strong names of the partial trusted assemblies.
        /// </summary>
        /// <returns></returns>
        public static string[] GetPartiallyTrustedAssemblies()
        {
            // A new array is created on each call, so a caller may change it without touching
            // later results. Each entry gives a simple name followed by a full public key in hex
            // rather than a short token.
            return new[]
                {
                    "Accessibility, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "Microsoft.JScript, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "Microsoft.VisualBasic, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "mscorlib, PublicKey=00000000000000000400000000000000",
                    "System, PublicKey=00000000000000000400000000000000",
                    "System.Configuration, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.Data, PublicKey=00000000000000000400000000000000",
                    "System.Data.Linq, PublicKey=00000000000000000400000000000000",
                    "System.Deployment, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.DirectoryServices, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.DirectoryServices.Protocols, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.Drawing, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.Security, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.Transactions, PublicKey=00000000000000000400000000000000",
                    "System.Web, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.Web.Mobile, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.Web.RegularExpressions, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.Web.Services, PublicKey=002400000480000094000000060200000024000052534131000400000100010007D1FA57C4AED9F0A32E84AA0FAEFD0DE9E8FD6AEC8F87FB03766C834C99921EB23BE79AD9D5DCC1DD9AD236132102900B723CF980957FC4E177108FC607774F29E8320E92EA05ECE4E821C0A5EFE8F1645C4C0C93C1AB99285D622CAA652C1DFAD63D745D6F2DE5F17E5EAF0FC4963D261C8A12436518206DC093344D5AD293",
                    "System.Windows.Forms, PublicKey=00000000000000000400000000000000",
                    "System.Xml, PublicKey=00000000000000000400000000000000"
                };
        }

        /// <summary>
        /// Gets the public token filter for trusted assemblies.
        /// </summary>
        /// <returns>System.String[].</returns>
// ReSharper disable once InconsistentNaming
        private static string[] GetPublicTokenFilterForTrustedAssemblies()
        {
            // Tokens must be 16 lowercase hex characters. The comparison against
            // AssemblyName.FullName is exact, and FullName writes the token in lowercase.
            string system32PublicKey = "d86c87abe4a71948";
            string system32CorePublicKey = "cf95ca7471e897ff";
            string entityPublicKey = "31bf3856ad364e35";
            string microsoftVisualBasicPublickey = "b77a5c561934e089";
            string microsoftJScriptPublicKey = "2a06c44ecf114f0f";
            string tafPublicKey = "be96cd2c38ef1005";
            string enterprisePublicKey = "db964f90b09c0340";
            string taldeRoPublicKey = "dddbbfb4e90fd9ab";

            // The list may grow by adding a variable here and including it in the returned array.
            // Order does not matter, because only membership is tested.
            string microsoftDocumentPublicKey = "175049e21ca2b99b";
            string microsoftEntityFrameworkPublicKey = "e83c44422810f302";
            return new[] { system32PublicKey, system32CorePublicKey, entityPublicKey, microsoftVisualBasicPublickey,
                microsoftJScriptPublicKey, tafPublicKey, enterprisePublicKey, taldeRoPublicKey, 
                microsoftDocumentPublicKey, microsoftEntityFrameworkPublicKey};
        }

        /// <summary>
        /// Gets the trusted assemblies.
        /// </summary>
        /// <param name="assemblyNames">The assembly names.</param>
        /// <param name="publicTokens">The public tokens.</param>
        /// <param name="parentDomainPath">The parent domain path.</param>
        /// <returns>List&lt;AssemblyName&gt;.</returns>
        private static List<AssemblyName> GetTrustedAssemblyNames(string[] assemblyNames, string[] publicTokens, string parentDomainPath)
        {
            // The result keeps the order of the file list. It holds only names that matched, so it
            // can be empty.
            List<AssemblyName> returnValue = new List<AssemblyName>();
            foreach (string dll in assemblyNames)
            {
                // Because Directory.GetFiles already returned absolute paths, Path.Combine returns
                // the second argument unchanged. The result is therefore the same full path.
                string assemblyPath = Path.Combine(parentDomainPath, dll);
                try
                {
                    // Reads the assembly identity from the file's metadata and sets CodeBase to
                    // the file's location. A file that is not a managed assembly throws
                    // BadImageFormatException, and that file is then skipped.
                    AssemblyName assemblyName = AssemblyName.GetAssemblyName(assemblyPath);
                    byte[] publicKeyToken = assemblyName.GetPublicKeyToken();

                    // Assemblies without a strong name give an empty token and are skipped here.
                    // Without this check, the text parsing below would still run on them and yield
                    // "null".
                    if (publicKeyToken != null && publicKeyToken.Length > 0)
                    {
                        string currentPublicToken = assemblyName.FullName.Split(",".ToCharArray())[3].Replace("PublicKeyToken=", string.Empty).Trim();
                        // Array.IndexOf uses ordinal, case-sensitive string equality. It returns
                        // -1 when there is no match.
                        bool trustedPublicToken = Array.IndexOf(publicTokens, currentPublicToken) > -1;

                        if (trustedPublicToken)
                            returnValue.Add(assemblyName);
                    }
                }
                catch (Exception e)
                {
                    // Only these exception types cause the current file to be skipped. Any other
                    // exception is rethrown with its original stack trace, which ends the whole
                    // scan.
                    if (e is ArgumentNullException ||
                        e is ArgumentException ||
                        e is FileNotFoundException ||
                        e is SecurityException ||
                        e is BadImageFormatException ||
                        e is FileLoadException
                        ) { }
                    else
                        throw;
                }
            }
            // No name appears twice in the result, because each name comes from a distinct file
            // path.
            return returnValue;
        }

        /// <summary>
        /// Gets the trusted assembly strong names.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="loadedAssemblies">The loaded assemblies.</param>
        /// <returns>StrongName.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "assembly should be loaded only if not not loaded")]
        private static StrongName GetTrustedAssemblyStrongName(AssemblyName assemblyName, List<Assembly> loadedAssemblies)
        {
            // Matching uses the full display name, so version, culture and token must all agree.
            // Case is ignored using the current culture.
            int assemblyIndex = loadedAssemblies.FindIndex(x => string.Compare(x.FullName, assemblyName.FullName, StringComparison.CurrentCultureIgnoreCase) == 0);

            // Names starting with "DalsaTix.Export" that are not already loaded are never
            // loaded here. They fall through to null and so get no strong name.
            if (assemblyIndex >= 0)
                return loadedAssemblies[assemblyIndex].Evidence.GetHostEvidence<StrongName>();
            else
            if (!assemblyName.Name.StartsWith("DalsaTix.Export", StringComparison.CurrentCultureIgnoreCase))
                return Assembly.LoadFrom(assemblyName.CodeBase).Evidence.GetHostEvidence<StrongName>();

            // Reached only for names that are not loaded yet and start with the excluded prefix.
            // The caller drops this null instead of adding it.
            return null;
        }

        /// <summary>
        /// Gets the trusted assemblies strong name.
        /// </summary>
        /// <param name="assemblyNames">The assembly names.</param>
        /// <param name="parentDomainPath">The parent domain path.</param>
        /// <returns>List&lt;StrongName&gt;.</returns>
// ReSharper disable once CyclomaticComplexity
        private static List<StrongName> GetTrustedAssembliesStrongName(List<AssemblyName> assemblyNames, string parentDomainPath)
        {
            // Entries stay in the same order as the filtered names. An entry is added only when a
            // StrongName was actually produced.
            var returnValue = new List<StrongName>();
            // Dynamic assemblies are excluded first because their Location cannot be read. The
            // rest are kept only when their file is exactly "<folder>\<simple name>.dll", ignoring
            // case. For example, Foo loaded from the scanned folder's Foo.dll matches, but the
            // same Foo loaded from another folder does not.
            var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Where(x => !x.IsDynamic && string.Compare(x.Location, parentDomainPath + "\\" + x.GetName().Name + ".dll", StringComparison.CurrentCultureIgnoreCase) == 0)
                .ToList();
            // The loaded-assembly list is a snapshot taken before this loop. Assemblies loaded by
            // LoadFrom during the loop are not added to it.
            foreach (AssemblyName assemblyName in assemblyNames)
            {
                try
                {
                    // This call may load the assembly into the current AppDomain. It returns null
                    // when the name is excluded or when the assembly's evidence holds no
                    // StrongName.
                    var item = GetTrustedAssemblyStrongName(assemblyName, loadedAssemblies);
                    // Null results are dropped, so the returned list can be shorter than
                    // assemblyNames.
                    if (item != null)
                        returnValue.Add(item);
                }
                catch (Exception e)
                {
                    // Same filter as the name scan. A load failure skips only that assembly, while
                    // unexpected exceptions still propagate to the caller.
                    if (e is ArgumentNullException ||
                        e is ArgumentException ||
                        e is FileNotFoundException ||
                        e is SecurityException ||
                        e is BadImageFormatException ||
                        e is FileLoadException
                        ) { }
                    else
                        throw;
                }
            }
            // The list may be empty, but it is never null.
            return returnValue;
        }
    }
}
