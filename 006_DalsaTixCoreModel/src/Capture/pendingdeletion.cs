using System;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api.Retention;

namespace DalsaTix.Core.Model.Capture
{
    #region Pending Binary

    /// <summary>
    /// A stored binary that is waiting to be deleted, together with its size and content source, in
    /// a form that can be sent over the service contract.
    /// </summary>
    [DataContract]
    public class PendingDeleteBinary
    {
        #region Public Properties

        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public short ContentSource { get; set; }

        [DataMember]
        public long Size { get; set; }

        #endregion Public Properties

        #region Converters

        /// <summary>
        /// Converts this object into an equivalent instance of the basic (Data-Layer) Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinary class.
        /// </summary>
        /// <returns>An equivalent instance of the base PendingDeleteBinary class.</returns>
        public Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinary ConvertToDataLayer()
        {
            // Arguments are passed positionally as Id, ContentSource and Size, so this order must
            // match the data-layer constructor's parameters.
            return new Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinary(this.Id, this.ContentSource, this.Size);
        }

        /// <summary>
        /// Creates an equivalent instance of this class from the basic (Data-Layer) Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinary class.
        /// </summary>
        /// <param name="dataLayerObject">The basic Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinary object, in cannot not be null.</param>
        /// <returns>An equivalent instance of this class.</returns>
        public static PendingDeleteBinary CreateFromDataLayer(Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinary dataLayerObject)
        {
            // Null is rejected up front, so the conversion never returns a half-filled object.
            if (dataLayerObject is null)
            {
                throw new System.ArgumentNullException(nameof(dataLayerObject));
            }

            return new PendingDeleteBinary
            {
                Id = dataLayerObject.Id,
                ContentSource = dataLayerObject.ContentSource,
                Size = dataLayerObject.Size,
            };
        }

        #endregion Converters
    }

    #endregion Pending Binary

    #region Pending Binary Chunk

    /// <summary>
    /// A batch of pending binaries that are handled together.
    /// </summary>
    [DataContract]
    public class PendingDeleteBinaryChunk
    {
        #region Public Properties

        [DataMember]
        public PendingDeleteBinaryCollection Binaries { get; set; }

        #endregion Public Properties

        #region Converters

        /// <summary>
        /// Converts this object into an equivalent instance of the basic (Data-Layer) Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinaryChunk class.
        /// </summary>
        /// <returns>An equivalent instance of the base PendingDeleteBinaryChunk class.</returns>
        public Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinaryChunk ConvertToDataLayer()
        {
            // Binaries must not be null here, and no element may be null either, because both are
            // dereferenced without a check.
            return new Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinaryChunk(this.Binaries.Select(b => b.ConvertToDataLayer()).ToList());
        }

        /// <summary>
        /// Creates an equivalent instance of this class from the basic (Data-Layer) Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinaryChunk class.
        /// </summary>
        /// <param name="dataLayerObject">The basic Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinaryChunk object, in cannot not be null.</param>
        /// <returns>An equivalent instance of this class.</returns>
        public static PendingDeleteBinaryChunk CreateFromDataLayer(Galtarix.CEBPM.DataLayer.Api.Retention.PendingDeleteBinaryChunk dataLayerObject)
        {
            if (dataLayerObject is null)
            {
                throw new System.ArgumentNullException(nameof(dataLayerObject));
            }

            // Capacity is preset from the source count to avoid regrowth while adding. For
            // example, 500 binaries are added with a single allocation.
            var binaries = new PendingDeleteBinaryCollection
            {
                Capacity = dataLayerObject.Binaries.Count,
            };

            // Each element is converted by PendingDeleteBinary.CreateFromDataLayer, so a null
            // element throws ArgumentNullException.
            foreach (var binary in dataLayerObject.Binaries)
            {
                binaries.Add(PendingDeleteBinary.CreateFromDataLayer(binary));
            }

            return new PendingDeleteBinaryChunk
            {
                Binaries = binaries,
            };
        }

        #endregion Converters
    }

    /// <summary>
    /// Serializable list of pending-delete chunks.
    /// </summary>
    [CollectionDataContract]
    public class PendingDeleteBinaryChunkCollection : BaseCollection<PendingDeleteBinaryChunk>
    {
    }

    /// <summary>
    /// Serializable list of pending-delete binaries that makes up one chunk.
    /// </summary>
    [CollectionDataContract]
    public class PendingDeleteBinaryCollection : BaseCollection<PendingDeleteBinary>
    {
    }

    #endregion Pending Binary Chunk
}
