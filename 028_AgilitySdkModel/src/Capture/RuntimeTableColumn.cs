namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.RuntimeTableColumn"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RuntimeTableColumn", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeTableColumn : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeTableColumn>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the column type.
        /// </summary>
        [DataMember(Name = "ColumnType", Order = 2, IsRequired = false)]
        public int ColumnType { get; set; }

        /// <summary>
        /// Gets or sets the sum.
        /// </summary>
        [DataMember(Name = "Sum", Order = 3, IsRequired = false)]
        public int Sum { get; set; }

        /// <summary>
        /// Gets or sets the double sum.
        /// </summary>
        [DataMember(Name = "DoubleSum", Order = 4, IsRequired = false)]
        public double DoubleSum { get; set; }

        /// <summary>
        /// Gets or sets the start page.
        /// </summary>
        [DataMember(Name = "StartPage", Order = 5, IsRequired = false)]
        public int StartPage { get; set; }

        /// <summary>
        /// Gets or sets the end page.
        /// </summary>
        [DataMember(Name = "EndPage", Order = 6, IsRequired = false)]
        public int EndPage { get; set; }

        /// <summary>
        /// Gets or sets the page rectangles.
        /// </summary>
        [DataMember(Name = "PageRectangles", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.PageRectangleCollection PageRectangles { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.RuntimeTableColumn ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.RuntimeTableColumn();
            coreModelObject.Name = this.Name;
            coreModelObject.ColumnType = this.ColumnType;
            coreModelObject.Sum = this.Sum;
            coreModelObject.DoubleSum = this.DoubleSum;
            coreModelObject.StartPage = this.StartPage;
            coreModelObject.EndPage = this.EndPage;
            if (this.PageRectangles != null)
            {
                coreModelObject.PageRectangles = new DalsaTix.Core.Model.Capture.PageRectangleCollection();
                this.PageRectangles.ConvertCollectionToCoreModel(coreModelObject.PageRectangles);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeTableColumn coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.ColumnType = coreModelObject.ColumnType;
            this.Sum = coreModelObject.Sum;
            this.DoubleSum = coreModelObject.DoubleSum;
            this.StartPage = coreModelObject.StartPage;
            this.EndPage = coreModelObject.EndPage;
            if (coreModelObject.PageRectangles != null)
            {
                this.PageRectangles = new Agility.Sdk.Model.Capture.PageRectangleCollection();
                this.PageRectangles.ConvertFromCoreModel(coreModelObject.PageRectangles);
            }
        }
    }
}
