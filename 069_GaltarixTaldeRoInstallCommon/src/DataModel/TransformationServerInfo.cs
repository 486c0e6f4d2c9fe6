/*
 * Gathers transformation server install settings: config, log and install paths, the Windows
 * service account, the service URL, pool choice, WCF port, slot counts and feature switches. Every
 * member is an auto-property with no checks, so WcfPort, ReservedSlots and MaxSlots start at 0 and
 * the strings start null.
 */
using System;

namespace Galtarix.TaldeRo.Install.Common.DataModel
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CPU", Justification = "this is the valid name")]
    public class TransformationServerInfo
    {
        public string TSConfigFile { get; set; }

        public string LogFile { get; set; }

        public string InstallLocation { get; set; }

        public string WindowsServiceAccount { get; set; }

        public string WindowsServicePassword { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "this is the valid name")]
        public string ServerServiceUrl { get; set; }

        public bool UseSpecificPool { get; set; }

        public string PoolName { get; set; }

        public bool OLEnabled { get; set; }

        public int WcfPort { get; set; }

        public int ReservedSlots { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Def")]
        public string OverrideDefSlots { get; set; }

        public int MaxSlots { get; set; }

        public bool EnableSyncCalls { get; set; }

        public bool InstallSynchronous { get; set; }

        /// <summary>
        /// These flags are nullable, so null stays distinct from false and an unset choice can be
        /// told apart from one set to false.
        /// </summary>
        public Boolean? NlpWestern { get; set; }

        public Boolean? NlpAdditionalLanguages1 { get; set; }

        public Boolean? NlpAdditionalLanguages2 { get; set; }

        public Boolean? NlpAdditionalLanguages3 { get; set; }

        public Boolean? NlpExtended { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Addons")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "OCR")]
        public Boolean? InstallOCRAddons { get; set; }
    }
}
