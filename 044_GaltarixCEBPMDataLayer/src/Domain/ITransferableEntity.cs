using System;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Represents common interface for entities which can be moved between two repositories
    /// such as Document or Folder
    /// </summary>
    public interface ITransferableEntity
    {
        /// <summary>
        /// Represents id of entity in the original repository
        /// </summary>
        Guid? OriginalId { get; set; }
    }
}
