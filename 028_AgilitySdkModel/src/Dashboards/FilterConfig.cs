/*
 * Holds one static filter entry, made of a short field id, a name and a loosely typed value, and
 * maps it to and from the core FilterConfig. Because Value is declared as object, the KnownType
 * attributes list the runtime types the data-contract serializer may meet there. Both conversion
 * methods switch on the runtime type, so the three SDK identity types travel as their core
 * counterparts while any other value is passed as is. DashboardView copies and converts lists of
 * these entries through FilterConfigCollection.
 */
#region Using directives

using System;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Variables;

#endregion

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Information for Specific FilterField.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(DateTime))]
    [KnownType(typeof(ProcessIdentity))]
    [KnownType(typeof(ResourceIdentity))]
    [KnownType(typeof(SessionVariableIdentity))]
    public class FilterConfig : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.FilterConfig> 
    {
        #region Constructors

        /// <summary>
        /// Leaves FieldId at zero and Value and Name null until they are assigned.
        /// </summary>
        public FilterConfig()
        {
        }
        #endregion

        #region DataMembers

        /// <summary>
        /// The ID of the Custom Field.
        /// </summary>
        [DataMember(Name = "FieldId", IsRequired = false, Order = 1)]
        public short FieldId { get; set; }

        /// <summary>
        /// Identifies the Value to be used with the Field Id.
        /// </summary>
        [DataMember(Name = "Value", IsRequired = false, Order = 2)]
        public object Value { get; set; }

        /// <summary>
        /// Name of the Field.
        /// </summary>
        [DataMember(Name = "Name", IsRequired = false, Order = 3)]
        public string Name { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Excluded from binary serialization, so extension data round-trips only through
        /// data-contract serialization.
        /// </summary>
        [NonSerialized]
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// IExtensibleDataObject interface property
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        #endregion

        #region ICoreModelConvertible<Agility.Sdk.Model.Dashboards.FilterConfig> Members

        /// <summary>
        /// Convert SDK FilterConfig object into a server core model   
        /// FilterConfig object, used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        public DalsaTix.Core.Model.Dashboards.FilterConfig ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Dashboards.FilterConfig coreObj = new DalsaTix.Core.Model.Dashboards.FilterConfig();
            coreObj.FieldId = this.FieldId;

            // Dispatch on the runtime type: a ProcessIdentity, ResourceIdentity or
            // SessionVariableIdentity is converted to the matching core type. A null Value fails
            // every is test and falls through to the else branch.
            if (this.Value is ProcessIdentity)
            {
                coreObj.Value = ((ProcessIdentity)this.Value).ConvertToCoreModel();
            }
            else if (this.Value is ResourceIdentity)
            {
                coreObj.Value = ((ResourceIdentity)this.Value).ConvertToCoreModel();
            }
            else if (this.Value is SessionVariableIdentity)
            {
                coreObj.Value = ((SessionVariableIdentity)this.Value).ConvertToCoreModel();
            }
            else
            {
                // Any other value, such as a DateTime, a string or null, is assigned unchanged
                // rather than converted.
                coreObj.Value = this.Value;
            }

            coreObj.Name = this.Name;
            return coreObj;
        }

        /// <summary>
        /// Convert core model FilterConfig object into a SDK 
        /// FilterConfig object, used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.FilterConfig coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FieldId = coreModelObject.FieldId;

            // Mirrors ConvertToCoreModel: each recognised core identity type gets a new SDK object
            // filled from it, so the SDK Value does not hold these core identities; for example, a
            // core ResourceIdentity becomes a new SDK ResourceIdentity.
            if (coreModelObject.Value is DalsaTix.Core.Model.Processes.ProcessIdentity)
            {
                this.Value = new ProcessIdentity();
                (this.Value as ProcessIdentity).ConvertFromCoreModel((DalsaTix.Core.Model.Processes.ProcessIdentity)coreModelObject.Value);
            }
            else if (coreModelObject.Value is DalsaTix.Core.Model.Resources.ResourceIdentity)
            {
                this.Value = new ResourceIdentity();
                (this.Value as Agility.Sdk.Model.Resources.ResourceIdentity).ConvertFromCoreModel((DalsaTix.Core.Model.Resources.ResourceIdentity)coreModelObject.Value);
            }
            else if (coreModelObject.Value is DalsaTix.Core.Model.Variables.SessionVariableIdentity)
            {
                this.Value = new SessionVariableIdentity();
                (this.Value as Agility.Sdk.Model.Variables.SessionVariableIdentity).ConvertFromCoreModel((DalsaTix.Core.Model.Variables.SessionVariableIdentity)coreModelObject.Value);
            }
            else
            {
                // Unrecognised values, including null, are assigned unchanged.
                this.Value = coreModelObject.Value;
            }

            this.Name = coreModelObject.Name;
        }
        #endregion
    }

    /// <summary>
    /// Collection type used for DashboardView.StaticFilterData; DashboardView calls its
    /// ConvertToCoreModel and ConvertFromCoreModel to convert all entries at once.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FilterConfigCollection : BaseCollection<FilterConfig, DalsaTix.Core.Model.Dashboards.FilterConfig>
    { }
}
