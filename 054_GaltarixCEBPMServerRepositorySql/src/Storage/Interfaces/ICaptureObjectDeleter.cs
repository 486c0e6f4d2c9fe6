/*
 * Contract for deleting a stored capture object by group type, id and version, with a normal and a
 * forced variant.
 */
using DalsaTix.Core.Model.Resources;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces
{
    internal interface ICaptureObjectDeleter : IDatabaseService
    {
        /// <summary>
        /// deletePreviousVersions asks for earlier versions of the same object to be removed as
        /// well.
        /// </summary>
        bool Delete(ResourceIdentity resourceIdentity, GroupType groupType, string id, double version, bool deletePreviousVersions);
        bool ForceDelete(ResourceIdentity resourceIdentity, GroupType groupType, string id, double version);
    }
}
