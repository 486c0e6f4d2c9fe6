namespace Agility.Sdk.Model.Capture
{
    using System.IO;
    using System.ServiceModel;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents the body of a request to import Benchmark Set
    /// </summary>
    [MessageContract]
    public class BenchmarkSetData : ICoreModelConvertible<DalsaTix.Core.Model.Capture.BenchmarkSetData>
    {
        /// <summary>
        /// Gets or sets the session identifier
        /// </summary>
        [MessageHeader()]
        public string SessionId
        {
            // This is a WCF message contract rather than a data contract, so every scalar value
            // travels as a message header.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Benchmark Set name
        /// </summary>
        [MessageHeader()]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Benchmark Set id
        /// </summary>
        [MessageHeader()]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Benchmark Set description
        /// </summary>
        [MessageHeader()]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the category id of Benchmark Set
        /// </summary>
        [MessageHeader()]
        public string CategoryId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets if the Benchmark Set should be overwritten
        /// </summary>
        [MessageHeader()]
        public bool Overwrite
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Benchmark Set zip file stream
        /// </summary>
        [MessageBodyMember()]
        public Stream BenchmarkSetZip
        {
            // For streamed transfer the stream must remain the only body member. Any new field
            // needs to be a header.
            get;
            set;
        }

        /// <summary>
        /// Convert from BenchmarkSetData to DalsaTix.Core.Model.Capture.BenchmarkSetData
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Capture.BenchmarkSetData</returns>
        public DalsaTix.Core.Model.Capture.BenchmarkSetData ConvertToCoreModel()
        {
            // The stream reference itself is passed on, not copied. Whoever reads it consumes its
            // position, and nothing here disposes it.
            DalsaTix.Core.Model.Capture.BenchmarkSetData coreModelObject = new DalsaTix.Core.Model.Capture.BenchmarkSetData
            {
                BenchmarkSetZip = this.BenchmarkSetZip,
                SessionId = this.SessionId,
                Name = this.Name,
                Id = this.Id,
                Description = this.Description,
                CategoryId = this.CategoryId,
                Overwrite = this.Overwrite
            };
            return coreModelObject;
        }

        /// <summary>
        /// Convert from DalsaTix.Core.Model.Capture.BenchmarkSetData to BenchmarkSetData
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Capture.BenchmarkSetData</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BenchmarkSetData coreModelObject)
        {
            // The argument is checked before any property is read from it.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.BenchmarkSetZip = coreModelObject.BenchmarkSetZip;
            this.SessionId = coreModelObject.SessionId;
            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;
            this.Description = coreModelObject.Description;
            this.CategoryId = coreModelObject.CategoryId;
            this.Overwrite = coreModelObject.Overwrite;
        }
    }
}
