/*
 * Pairs a table column identity with an optional zoom zone and zoom area, and converts each part
 * to and from its core model counterpart. Each part is handled separately, and a null part on
 * either side is skipped rather than converted.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreModelObject = DalsaTix.Core.Model.Capture.TableColumnCustomZoom;

using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
	/// <summary>
	/// Represents the custom zoom for a verification Table Column.
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TableColumnCustomZoom")]
    public class TableColumnCustomZoom : IExtensibleDataObject, ICoreModelConvertible<CoreModelObject>
    {
        /// <summary>
        /// Defines Table Column Identity
        /// </summary>
        [DataMember(Name = "TableColumnIdentity", Order = 0, IsRequired = false)]
        public TableColumnIdentity TableColumnIdentity { get; set; }

        /// <summary>
        /// Defines custom zoom zone
        /// </summary>
        [DataMember(Name = "ZoomZone", Order = 1, IsRequired = false)]
        public ZoomZone ZoomZone { get; set; }
        
        /// <summary>
        /// Defines custom zoom area
        /// </summary>
        [DataMember(Name = "ZoomArea", Order = 2, IsRequired = false)]
        public ZoomArea ZoomArea { get; set; }

        /// <summary>
        /// IExtensibleDataObject
        /// </summary>
        /// <remarks>This is used for backward and forward compatibility</remarks>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Returns a new core object on each call; a null SDK part is not converted, so that core
        /// member keeps whatever value the core constructor gives it.
        /// </summary>
        public CoreModelObject ConvertToCoreModel()
        {
            CoreModelObject obj = new CoreModelObject();

            if (TableColumnIdentity != null)
            {
                // Delegates to TableColumnIdentity, which copies only Id and Name.
                obj.TableColumnIdentity = TableColumnIdentity.ConvertToCoreModel();
            }

            if (ZoomZone != null)
            {
                obj.ZoomZone = ZoomZone.ConvertToCoreModel();
            }

            if (ZoomArea != null)
            {
                obj.ZoomArea = ZoomArea.ConvertToCoreModel();
            }
            return obj;
        }

        /// <summary>
        /// Only non-null core parts replace SDK parts. A null core part leaves the current SDK
        /// value as it was, so an instance that is reused for a second conversion can keep a part
        /// from the first one.
        /// </summary>
        public void ConvertFromCoreModel(CoreModelObject coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.TableColumnIdentity != null)
            {
                // A fresh instance is created before it is filled, so the result never writes into
                // an object that an earlier caller may still hold.
                this.TableColumnIdentity = new TableColumnIdentity();
                this.TableColumnIdentity.ConvertFromCoreModel(coreModelObject.TableColumnIdentity);
            }

            if (coreModelObject.ZoomZone != null)
            {
                // Same pattern as the identity: create a new zone, then copy from the core zone.
                this.ZoomZone = new ZoomZone();
                this.ZoomZone.ConvertFromCoreModel(coreModelObject.ZoomZone);
            }

            if (coreModelObject.ZoomArea != null)
            {
                // Same pattern for the zoom area.
                this.ZoomArea = new ZoomArea();
                this.ZoomArea.ConvertFromCoreModel(coreModelObject.ZoomArea);
            }
        }
    }
}
