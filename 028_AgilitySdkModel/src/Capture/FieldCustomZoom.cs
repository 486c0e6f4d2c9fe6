/*
 * Holds the zoom settings for one field (its identity, per-column zoom entries, a zoom zone and a
 * zoom area) and converts them to and from the core model. The constructor sets nothing, so every
 * member starts null and each conversion checks each member before use. ConvertToCoreModel fills a
 * new core object member by member. ConvertFromCoreModel validates its argument and replaces each
 * member with a fresh instance only when the core side has one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using CoreModel = DalsaTix.Core.Model;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Zoom setting for Field type.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is Ok")]
    [DataContract(Name = "FieldCustomZoom", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldCustomZoom : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.Capture.FieldCustomZoom>
    {
        /// <summary>
        /// Initializes a new instance of the FieldCustomZoom class.
        /// </summary>
        public FieldCustomZoom()
        {
        }

        /// <summary>
        /// Field Identity
        /// </summary>
        [DataMember(Name = "FieldIdentity", Order = 0, IsRequired = false)]
        public FieldIdentity FieldIdentity { get; set; }

        /// <summary>
        /// Table column zoom setting
        /// </summary>
        [DataMember(Name = "CustomZoomColumns", Order = 1, IsRequired = false)]
        public TableColumnCustomZoomCollection CustomZoomColumns { get; set; }

        /// <summary>
        /// Rectangle zone of zoom setting
        /// </summary>
        [DataMember(Name = "ZoomZone", Order = 2, IsRequired = false)]
        public ZoomZone ZoomZone { get; set; }

        /// <summary>
        /// Zoom Area of Rectangle
        /// </summary>
        [DataMember(Name = "ZoomArea", Order = 3, IsRequired = false)]
        public ZoomArea ZoomArea { get; set; }

        /// <summary>
        /// See http://msdn.microsoft.com/en-us/library/aa347875.aspx
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// IConvertibleToCore implementation
        /// </summary>
        /// <returns>FieldCustomZoom Core</returns>
        public CoreModel.Capture.FieldCustomZoom ConvertToCoreModel()
        {
            // Members left null here are not set on the core object, so it keeps the values its
            // constructor gives them.
            CoreModel.Capture.FieldCustomZoom coreModelData = new CoreModel.Capture.FieldCustomZoom();

            if (this.FieldIdentity!=null)
            {
                coreModelData.FieldIdentity = this.FieldIdentity.ConvertToCoreModel();
            }

            if (this.CustomZoomColumns != null)
            {
                // Converted column entries are appended to the new core object's own
                // CustomZoomColumns collection instead of assigning a new one, so this step relies
                // on that collection already existing.
                foreach (CoreModel.Capture.TableColumnCustomZoom item in this.CustomZoomColumns.ConvertToCoreModel())
                {
                    coreModelData.CustomZoomColumns.Add(item);
                }
            }

            if (this.ZoomZone != null)
            {
                coreModelData.ZoomZone = this.ZoomZone.ConvertToCoreModel();
            }

            if (this.ZoomArea != null)
            {
                coreModelData.ZoomArea = this.ZoomArea.ConvertToCoreModel();
            }

            return coreModelData;
        }

        /// <summary>
        /// Convert from the model to the core
        /// </summary>
        /// <param name="coreModelObject">Core model object</param>
        public void ConvertFromCoreModel(CoreModel.Capture.FieldCustomZoom coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each of the four members follows the same rule: a non-null core member yields a new
            // model instance filled from it, while a null one leaves the current member as it was.
            // For example, converting a core object with only ZoomArea set into a reused instance
            // keeps its earlier FieldIdentity, columns and ZoomZone.
            if (coreModelObject.FieldIdentity!=null)
            {
                this.FieldIdentity=new FieldIdentity();
                this.FieldIdentity.ConvertFromCoreModel(coreModelObject.FieldIdentity);
            }

            // A fresh collection is created rather than filling an existing one, so earlier column
            // entries are dropped whenever the core object has a column collection, even an empty
            // one.
            if (coreModelObject.CustomZoomColumns != null)
            {
                this.CustomZoomColumns = new TableColumnCustomZoomCollection();
                this.CustomZoomColumns.ConvertFromCoreModel(coreModelObject.CustomZoomColumns);
            }

            if (coreModelObject.ZoomZone != null)
            {
                this.ZoomZone = new ZoomZone();
                this.ZoomZone.ConvertFromCoreModel(coreModelObject.ZoomZone);
            }

            if (coreModelObject.ZoomArea != null)
            {
                this.ZoomArea = new ZoomArea();
                this.ZoomArea.ConvertFromCoreModel(coreModelObject.ZoomArea);
            }
        }
    }
}
