namespace DalsaTix.Common.Assemblies
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Utilities;

    /// <summary>
    /// Collcation of utility methods to generated certain token names in TaldeRo
    /// </summary>
    public static class AssemblyNameGenerator
    {
        /// <summary>
        /// Gets the tenant string for assemblies.
        /// </summary>
        /// <value>The get tenant attribute for assembly name.</value>
        public static string GetTenantAttributeForAssemblyName
        {
            get
            {
                // Single-tenant deployments add nothing, so their names have no tenant part.
                string retVal = string.Empty;

                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    // For example, tenant "T1" in environment "Prod" gives "T1_Prod_", with the
                    // trailing underscore included.
                    retVal = ApplicationSettings.TenantCode + "_" + ApplicationSettings.EnvironmentName + "_";
                }

                return retVal;
            }
        }

        /// <summary>
        /// Produces the Form Assembly Name
        /// </summary>        
        /// <param name="formId">The token id of the form to be executed.</param>
        /// <param name="formName">The name of the form being executed</param>
        /// <param name="formVersion">The revision number of form that should be executed.</param>
        /// <param name="mobile">if set to <c>true</c> [form is mobile].</param>
        /// <param name="isDebug">if set to <c>true</c> [is debug].</param>
        /// <returns>
        /// The form assembly name
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "This is intentional to avoid breaking anything which is currently calling this code")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1308:NormalizeStringsToUppercase",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", 
            MessageId = "1", Justification = "ok")]
        public static string GetFormAssemblyName(string formId, string formName, double formVersion, string mobile, bool isDebug = false)
        {
            string debugString = string.Empty;

            if (isDebug)
            {
                debugString = "debug_";
            }

            // For example, "Order", "7", 2.5 and "Mobile" in a single-tenant deployment give
            // "order_7_2.5_AssemblyMobile.dll"; the form name is lower-cased but the id is not.
            return
                string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}_{1}_{2}_{3}{4}Assembly{5}.dll",
                    formName.ToLowerInvariant(),
                    formId,
                    formVersion.ToString(CultureInfo.InvariantCulture),
                    GetTenantAttributeForAssemblyName,
                    debugString,
                    mobile);
        }

        /// <summary>
        /// Produces the Process Assembly Name
        /// </summary>        
        /// <param name="assemblyRootFolder">The assembly root folder.</param>
        /// <param name="processId">The process id.</param>
        /// <param name="processVersion">The process version.</param>
        /// <param name="nameSuffix">The suffix for the assembly name.</param>
        /// <returns>The process assembly name.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", 
            MessageId = "1", Justification = "ok")]
        public static string GetProcessAssemblyName(string assemblyRootFolder, string processId, double processVersion, string nameSuffix)
        {
            // No separator is added after the root folder, so it must already end with one; a
            // version of 2.5 gives "2.5".
            return assemblyRootFolder + processId.ToUpper(CultureInfo.InvariantCulture) + "_" +
                   processVersion.ToString(CultureInfo.InvariantCulture).ToUpper(
                       CultureInfo.InvariantCulture) + "_" + GetTenantAttributeForAssemblyName + nameSuffix;
        }

        /// <summary>
        /// Produces the Node Assembly Name
        /// </summary>        
        /// <param name="assemblyRootFolder">The assembly root folder.</param>
        /// <param name="processId">The process id.</param>
        /// <param name="processVersion">The process version.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="nameSuffix">the name suffix</param>
        /// <returns>Node assembly name</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", 
            MessageId = "1", Justification = "ok")]
        public static string GetNodeAssemblyName(string assemblyRootFolder, string processId, double processVersion, short nodeId, string nameSuffix)
        {
            return assemblyRootFolder + processId.ToUpper(CultureInfo.InvariantCulture) + "_" + processVersion.ToString(
                CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture) + "_" + nodeId.ToString(
                CultureInfo.InvariantCulture) + "_" + GetTenantAttributeForAssemblyName + nameSuffix;
        }

        /// <summary>
        /// Gets the skin assembly name.
        /// </summary>
        /// <param name="assemblyRootFolder">The assembly root folder.</param>
        /// <param name="ruleAssemblyId">The rule assembly id.</param>
        /// <param name="nameSuffix">The name suffix.</param>
        /// <returns>Skin assembly name.</returns>
        public static string GetSkinAssemblyName(string assemblyRootFolder, string ruleAssemblyId, string nameSuffix)
        {
            // A backslash is always added, so a root folder ending in a separator yields a doubled
            // one.
            return assemblyRootFolder
                + @"\" + ruleAssemblyId + "_" + GetTenantAttributeForAssemblyName + nameSuffix;
        }

        /// <summary>
        /// Produces the Webservice Assembly Name
        /// </summary>        
        /// <param name="webServiceName">The web service name.</param>
        /// <returns>The web sevice assembly name</returns>
        public static string GetWebServiceAssemblyName(string webServiceName)
        {
            string tenantCodeForAssemblyName = string.Empty;

            if (ApplicationSettings.IsMultitenantDeployment)
            {
                // The tenant part already ends with "_", so a multitenant name ends
                // "..._T1_Prod_.dll".
                tenantCodeForAssemblyName = "_" + GetTenantAttributeForAssemblyName;
            }
            // A fresh GUID makes every call return a different name.
            return webServiceName + "_" + BinaryConverter.GenerateGuid() + tenantCodeForAssemblyName + ".dll";
        }

        /// <summary>
        /// Gets the dot net assembly name.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="lastUpdatedTime">The last updated time.</param>
        /// <returns>assembly name</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", 
            MessageId = "0", Justification = "Ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", 
            MessageId = "System.String.IndexOf(System.String)", Justification = "ok")]
        public static string GetDotNetAssemblyName(string assemblyName, string lastUpdatedTime)
        {
            string name = assemblyName;

            if (name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
            {
                // The cut is made at the first ".dll", so "a.dll.b.dll" becomes "a"; a name with
                // no lower-case ".dll", such as "X.DLL", is cut at its first ".dll" in any case.
                int dllIndex = assemblyName.IndexOf(".dll");
                name = name.Remove(dllIndex > -1 ? dllIndex : assemblyName.IndexOf(".dll", StringComparison.OrdinalIgnoreCase));
            }

            name = GetModifiedDotNetAssemblyName(name, lastUpdatedTime) + ".dll";

            return name;
        }

        /// <summary>
        /// Gets the name of the modified dot net assembly.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="lastUpdatedTime">The last updated time.</param>
        /// <returns>The modified dot net assembly name</returns>
        public static string GetModifiedDotNetAssemblyName(string assemblyName, string lastUpdatedTime)
        {
            // For example, "Lib" with time "123" in a single-tenant deployment gives "Lib_123".
            return assemblyName + "_" + GetTenantAttributeForAssemblyName + lastUpdatedTime;
        }
    }
}
