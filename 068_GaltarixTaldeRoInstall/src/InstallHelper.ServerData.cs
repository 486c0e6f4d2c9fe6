using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The steps of an install that write to the server data through the multi-tenancy database
    /// installer.
    /// </summary>
    public partial class InstallHelper
    {
        /// <summary>
        /// Saves the capture data storage chosen in the wizard (file system, Azure Blob or
        /// Amazon S3) in the server data of the new databases.
        /// </summary>
        public void UpdateServerDataWithCaptureConfiguration()
        {
            if (this.installData.UpdateDatabases && this.installData.CaptureConfiguration != null)
            {
                MultiTenancyDBInstaller.SaveCaptureConfiguration(this.installData);
            }
        }
    }
}
