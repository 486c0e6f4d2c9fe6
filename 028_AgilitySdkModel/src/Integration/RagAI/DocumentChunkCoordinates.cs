/*
 * Records where a chunk sits in its source document (a page index plus position, size and unit
 * values) as a data contract, and copies those six values one to one to and from the core
 * coordinates type.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    [DataContract(Name = "DocumentChunkCoordinates", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DocumentChunkCoordinates : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.DocumentChunkCoordinates>
    {
        #region DataMembers
        /// <summary>
        /// An int that defaults to 0 when the element is missing, so an absent page index cannot be
        /// told apart from an explicit 0.
        /// </summary>
        [DataMember(Name = "PageIndex", Order = 0, IsRequired = false)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Position, size and Unit are kept as strings and are never parsed or checked here, so
        /// their format and their unit pass through exactly as given.
        /// </summary>
        [DataMember(Name = "XPosition", Order = 1, IsRequired = false)]
        public string XPosition { get; set; }

        [DataMember(Name = "YPosition", Order = 2, IsRequired = false)]
        public string YPosition { get; set; }

        [DataMember(Name = "Width", Order = 3, IsRequired = false)]
        public string Width { get; set; }

        [DataMember(Name = "Height", Order = 4, IsRequired = false)]
        public string Height { get; set; }

        [DataMember(Name = "Unit", Order = 5, IsRequired = false)]
        public string Unit { get; set; }

        #endregion
        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }


        #endregion

        #region ICoreModelConvertible Implementation
        /// <summary>
        /// The conversion is a shallow copy with no validation; null strings stay null in the
        /// result.
        /// </summary>
        public DalsaTix.Core.Model.Integration.RagAI.DocumentChunkCoordinates ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.RagAI.DocumentChunkCoordinates()
            {
                PageIndex = PageIndex,
                XPosition = XPosition,
                YPosition = YPosition,
                Width = Width,
                Height = Height,
                Unit = Unit
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.DocumentChunkCoordinates coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            PageIndex = coreModelObject.PageIndex;
            XPosition = coreModelObject.XPosition;
            YPosition = coreModelObject.YPosition;
            Width = coreModelObject.Width;
            Height = coreModelObject.Height;
            Unit = coreModelObject.Unit;
        }
        #endregion
    }
}
