/*
 * Two private checks on the resource repository decide whether a resource is still referenced in
 * the main database. One looks for a process skin whose XML property data names the resource as
 * process owner; the other looks for any access control entry row with the resource id. Each
 * creates its own DatabaseAccessor on MainDBConnectionString, runs a parameterised query and reads
 * at most one row.
 */
namespace DalsaTix.Repository.SqlCommon
{
    #region Namespace used
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using Microsoft.Data.SqlClient;

    #endregion

    /// <summary>
    /// Resource Repository
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Checks if the process owner is used by session in progress
        /// </summary>
        /// <param name="resourceId">Process Owner Resource id</param>
        /// <returns>True if the process owner in is use or false otherwise</returns>
        private bool IsProcessOwnerInUse(string resourceId)
        {
            var resourceUsedStatus = false;
            try
            {
                var dd = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // IF EXISTS makes the server return one row holding 1 or 0; the XPath takes the
                // first ProcessOwner ID under SkinPropertyDataEntity as nvarchar(32) and compares
                // it with the id passed as plain text.
                var sb = @"IF EXISTS(SELECT SKIN_ID FROM PROCESS_SKIN WHERE 
                        PROCESS_PROPERTY_DATA.value('(SkinPropertyDataEntity/ProcessOwner/ID)[1]','nvarchar(32)')
                        = @ResourceId) select 1 else select 0";
                var dcmd = dd.GetSqlStringCommand(sb.ToString());
                dd.AddInParameter(dcmd, "@ResourceId", System.Data.DbType.String, resourceId);
                using (var tReader = dd.ExecuteReader(dcmd))
                {
                    if (tReader.Read())
                    {
                        // A 1 returns true at once; a 0 falls through to resourceUsedStatus, which
                        // stays false.
                        if (Convert.ToInt32(tReader.GetColumnValue(0), CultureInfo.InvariantCulture)
                            == 1)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (DbException dbEx)
            {
                // Only DbException is wrapped with the resource error code; other exceptions pass
                // up unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.REPO_RESOURCE_ERR, dbEx);
            }

            return resourceUsedStatus;
        }

        /// <summary>
        /// Checks if the resource is referenced by any access control entry
        /// </summary>
        /// <param name="resourceId">Resource id</param>
        /// <returns>Returns true if the resource is used in an access control entry</returns>
        private bool IsResourceUsedInACLs(string resourceId)
        {
            // A null or empty id is rejected before any database command is built.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceId);
            var withPublishSql = @"SELECT RESOURCE_ID FROM ACCESS_CONTROL_ENTRY 
                               WHERE RESOURCE_ID = @ResourceId";
            var dd = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
            var dcmd = dd.GetSqlStringCommand(withPublishSql);
            // Here the id is converted to bytes and bound as binary, unlike the text parameter in
            // the process owner check.
            dd.AddInParameter(dcmd, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            using (var tReader = dd.ExecuteReader(dcmd))
            {
                // One matching row is enough; database errors here are not wrapped.
                if (tReader.Read())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
