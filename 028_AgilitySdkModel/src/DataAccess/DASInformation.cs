namespace Agility.Sdk.Model.DataAccess
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.DAS.DASInformation"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DASInformation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DASInformation : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DAS.DASInformation>
    {
        /// <summary>
        /// Gets or sets the sql statement.
        /// </summary>
        [DataMember(Name = "SqlStatement", Order = 1, IsRequired = false)]
        public string SqlStatement { get; set; }

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        [DataMember(Name = "Connection", Order = 2, IsRequired = false)]
        public string Connection { get; set; }

        /// <summary>
        /// Gets or sets the das xml.
        /// </summary>
        [DataMember(Name = "DasXml", Order = 3, IsRequired = false)]
        public string DasXml { get; set; }

        /// <summary>
        /// Gets or sets the table names.
        /// </summary>
        [DataMember(Name = "TableNames", Order = 4, IsRequired = false)]
        public object TableNames { get; set; }

        /// <summary>
        /// Gets or sets the view names.
        /// </summary>
        [DataMember(Name = "ViewNames", Order = 5, IsRequired = false)]
        public object ViewNames { get; set; }

        /// <summary>
        /// Gets or sets the stored procedure names.
        /// </summary>
        [DataMember(Name = "StoredProcedureNames", Order = 6, IsRequired = false)]
        public object StoredProcedureNames { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.DAS.DASInformation ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.DAS.DASInformation();
            coreModelObject.SqlStatement = this.SqlStatement;
            coreModelObject.Connection = this.Connection;
            coreModelObject.DasXml = this.DasXml;
            coreModelObject.TableNames = this.TableNames;
            coreModelObject.ViewNames = this.ViewNames;
            coreModelObject.StoredProcedureNames = this.StoredProcedureNames;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DAS.DASInformation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SqlStatement = coreModelObject.SqlStatement;
            this.Connection = coreModelObject.Connection;
            this.DasXml = coreModelObject.DasXml;
            this.TableNames = coreModelObject.TableNames;
            this.ViewNames = coreModelObject.ViewNames;
            this.StoredProcedureNames = coreModelObject.StoredProcedureNames;
        }
    }
}
