/*
 * Describes one widget as a data contract with nine values, eight strings and an assembly Uri, and
 * copies them to and from the core WidgetInfo. Both directions copy the same nine values one to
 * one without converting them, so a field added to one method must also be added to the other.
 * DesktopWidget nests it, and WidgetInfoCollection collects it.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Widgets
{
    /// <summary>
    /// No property is initialised, so each one starts as null; ExtensionData keeps unknown
    /// serialized members but is not passed to the core model.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WidgetInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Widgets.WidgetInfo>
    {
        #region Properties


        /// <summary>
        /// id
        /// </summary>
        [DataMember]
        public string Id { get; set; }


        /// <summary>
        /// name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// description
        /// </summary>
        [DataMember]
        public string Description { get; set; }


        /// <summary>
        /// icon xml
        /// </summary>
        [DataMember]
        public string IconXml { get; set; }


        /// <summary>
        /// assembly url
        /// </summary>
        [DataMember]
        public Uri AssemblyUrl { get; set; }


        /// <summary>
        /// assembly name
        /// </summary>
        [DataMember]
        public string AssemblyName { get; set; }


        /// <summary>
        /// parent type id
        /// </summary>
        [DataMember]
        public string ParentTypeId { get; set; }


        /// <summary>
        /// type name
        /// </summary>
        [DataMember]
        public string TypeName { get; set; }


        /// <summary>
        /// configuration xml
        /// </summary>
        [DataMember]
        public string ConfigurationXml { get; set; }


        /// <summary>
        /// extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Widgets.WidgetInfo> Members

        /// <summary>
        /// converts to core model
        /// </summary>
        public DalsaTix.Core.Model.Widgets.WidgetInfo ConvertToCoreModel()
        {
            // Values are assigned as they are, with no null or format check, so a null property
            // here becomes null in the core object and the same Uri instance ends up in both.
            return new DalsaTix.Core.Model.Widgets.WidgetInfo
                       {
                           AssemblyName = AssemblyName,
                           AssemblyUrl = AssemblyUrl,
                           ConfigurationXml = ConfigurationXml,
                           Description = Description,
                           IconXml = IconXml,
                           Id = Id,
                           Name = Name,
                           ParentTypeId = ParentTypeId,
                           TypeName = TypeName

                       };
        }

        /// <summary>
        /// converts from core model
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Widgets.WidgetInfo coreModelObject)
        {
            // The check runs before any assignment, so a null argument never reaches the copies
            // below.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Every field is overwritten, including with null, so earlier values on this object
            // are lost wherever the core object lacks them; for example, a core object with only
            // Id set leaves Name, Description and the other seven values null here.
            AssemblyName = coreModelObject.AssemblyName;
            AssemblyUrl = coreModelObject.AssemblyUrl;
            ConfigurationXml = coreModelObject.ConfigurationXml;
            Description = coreModelObject.Description;
            IconXml = coreModelObject.IconXml;
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
            ParentTypeId = coreModelObject.ParentTypeId;
            TypeName = coreModelObject.TypeName;
        }


        #endregion
    }
}
