/*
 * Holds the fixed table that maps product installer GUIDs to an installed product type, plus the
 * separate list of GUIDs that mark a TMS installation.
 */
namespace Agility.Configuration.DataModel
{
    public class ProductInfo
    {
        /// <summary>
        /// Seven entries: OnPremise, OPMTWithoutTMS and TMS each have two GUIDs, and
        /// IntegrationServer has one.
        /// </summary>
        private static InstallTypeEntity[] previousProductInfo = 
                {
                new InstallTypeEntity("{E3E0C8CE-B530-44FC-BB3E-8DB9316C6D54}",InstalledKTAType.OnPremise),
                new InstallTypeEntity("{1B4D8462-C8BE-469F-98F6-A6629B6EC62C}",InstalledKTAType.OPMTWithoutTMS),
                new InstallTypeEntity("{6BEE0058-B583-4AAE-A3B2-EFA9756D0B1E}",InstalledKTAType.IntegrationServer),
                new InstallTypeEntity("{31DFBDD4-2B84-4D5D-9331-87336F841DCC}",InstalledKTAType.OnPremise),
                new InstallTypeEntity("{4EC0AD1A-2F58-47CE-A8AF-33374DC96ECE}",InstalledKTAType.OPMTWithoutTMS),
                new InstallTypeEntity("{A4AADA2F-6662-4467-83E1-8B00E2974C8A}",InstalledKTAType.TMS),
                new InstallTypeEntity("{120A5DA6-2D95-46CF-A78F-B9549324E21E}",InstalledKTAType.TMS)
                };
        public static InstallTypeEntity[] PreviousProductInfo
        {
            get { return previousProductInfo; }
        }

        /// <summary>
        /// Holds the same two GUIDs as the TMS rows of the table above;
        /// IsTenantManagementSiteInstalled compares uninstall subkey names against these exactly.
        /// </summary>
        public static string[] previousTMSProductGuid = { "{A4AADA2F-6662-4467-83E1-8B00E2974C8A}", "{120A5DA6-2D95-46CF-A78F-B9549324E21E}" };
    }
}
