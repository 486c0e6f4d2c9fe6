using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>This class is used to specify the FileStream settings in the system configuration.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    [DataContract(Name = "SqlServerFileStreamSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SqlServerFileStreamSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.SqlServerFileStreamSettings>
    {

        /// <summary>
        /// A boolean flag indicating whether SQL Server FileStream is enabled.
        /// </summary>
        [DataMember(Name = "Enabled",
                    Order = 0,
                    IsRequired = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// The threshold above which BLOBs will be stored on a SQL Server FileStream filegroup.
        /// </summary>
        [DataMember(Name = "BinarySizeThresholdKb ",
                    Order = 1,
                    IsRequired = false)]
        public Int32 BinarySizeThresholdKb { get; set; }

        /// <summary>
        /// The name of the SQL Server FileStream filegroup.
        /// </summary>
        [DataMember(Name = "FileStreamFileGroup",
                    Order = 2,
                    IsRequired = false)]
        public string FileStreamFileGroup { get; set; }

        /// <summary>
        /// The RootPath represents root path as per SQL Server.
        /// </summary>
        [DataMember(Name = "RootPath",
                    Order = 3,
                    IsRequired = false)]
        public string RootPath { get; set; }

        /// <summary>
        /// Permits optional extra state information for serialization of future updated
        /// versions of this object. 
        /// </summary>
        /// <remarks>
        /// Per .NET documentation, Implementers of this interface can choose to store additional data during serialization with this field.
        /// See http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx for details.
        /// </remarks>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region Public methods

        /// <summary>
        /// Converts the SDK model object into the corresponding core model object.
        /// </summary>
        /// <returns>A core product engine SqlServerFileStreamSettings object.</returns>
        public DalsaTix.Core.Model.Capture.SqlServerFileStreamSettings ConvertToCoreModel()
        {
            // All four settings are copied without checks. A zero or negative threshold and null
            // or empty names or paths reach the engine unchanged.
            DalsaTix.Core.Model.Capture.SqlServerFileStreamSettings coreResult = new DalsaTix.Core.Model.Capture.SqlServerFileStreamSettings()
            {
                Enabled = this.Enabled,
                BinarySizeThresholdKb = this.BinarySizeThresholdKb,
                FileStreamFileGroup = this.FileStreamFileGroup,
                RootPath = this.RootPath
            };

            return coreResult;
        }

        /// <summary>
        /// Converts the core model object into its corresponding SDK model object.
        /// </summary>
        /// <param name="coreModelObject">A core Product engine SqlServerFileStreamSettings object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.SqlServerFileStreamSettings coreModelObject)
        {
            // ValidateForNotNull is called before the copy. The null check that follows only
            // matters if that call can return normally when given null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject != null)
            {
                // The data member for BinarySizeThresholdKb is named with a trailing space,
                // "BinarySizeThresholdKb ". Clients must match that exact element name, so
                // renaming it would break the wire contract.
                this.BinarySizeThresholdKb = coreModelObject.BinarySizeThresholdKb;
                this.Enabled = coreModelObject.Enabled;
                this.FileStreamFileGroup = coreModelObject.FileStreamFileGroup;
                this.RootPath = coreModelObject.RootPath;
            }
        }
        #endregion
    }
}
