/*
 * Sets the associated file of one activity node in a stored process, then updates that process
 * version's change date, without creating a new version. Two UPDATE statements run in sequence
 * through one database accessor. A version of zero targets the newest stored version through a
 * MAX(VERSION) subquery, and a positive version targets that exact version.
 */
using System;
using DalsaTix.Common.Database;

using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region Instance Attributes

        /// <summary>
        /// These field initializers get the repositories from the factory each time a
        /// ProcessCommonRepository is constructed.
        /// </summary>
        private IVariableRepository variableRepository = RepositoryFactory.CreateVariableRepository();
        private ICustomActivityTypeRepository customActivityTypeRepository = RepositoryFactory.CreateCustomActivityTypeRepository();
        private IProcessTestRepository processTestRepository = RepositoryFactory.CreateProcessTestRepository();
        #endregion

        #region Utiility Methods

        /// <summary>
        /// Updates the associated file on a given process activity. It will only update the associated 
        /// file without creating another version of the process.
        /// </summary>
        /// <param name="associatedFile">The name of the file.</param>
        /// <param name="processId">The process identifier.</param>
        /// <param name="version">The version.</param>
        /// <param name="nodeId">The node identifier.</param>
        private void UpdateAssociatedFile(
            string associatedFile,
            string processId,
            double version,
            int nodeId)
        {
            DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);
            String sql = @"UPDATE ACTIVITY SET ASSOCIATED_FILE = @AssociatedFile" +
                    @" WHERE PROCESS_ID = @ProcessId AND NODE_ID = @NodeId";

            //update it to the latest version
            if (version == (double)0)
            {
                // Zero means latest: the subquery picks the highest VERSION stored for this
                // process. For example, if versions 1.0 and 2.0 exist, the activity row of version
                // 2.0 is updated.
                sql += " AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";

            }
            else
            {
                sql += " AND VERSION = @Version";
            }

            DatabaseCommand cmd = dba.GetSqlStringCommand(sql);
            dba.AddInParameter(cmd, "@AssociatedFile", System.Data.DbType.String, associatedFile);
            // The process identifier string is converted to bytes because the parameter is bound
            // as binary; the second command repeats this conversion.
            dba.AddInParameter(cmd, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
            // @Version is bound only for a positive version, matching the branch above; in the
            // zero case the subquery needs only @ProcessId.
            if (version > 0)
            {
                dba.AddInParameter(cmd, "@Version", System.Data.DbType.Decimal, version);
            }
            dba.AddInParameter(cmd, "@NodeId", System.Data.DbType.Int16, nodeId);
            dba.ExecuteNonQuery(cmd);

            // Update the business process change date
            sql = @"UPDATE BUSINESS_PROCESS SET CHANGE_DATE = @CurrentDate" +
                    @" WHERE PROCESS_ID = @ProcessId";

            // The same version rule is applied again so the change date lands on the same process
            // version whose activity was just updated.
            if (version == (double)0)
            {
                sql += " AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";

            }
            else
            {
                sql += " AND VERSION = @Version" ;
            }

            
            cmd = dba.GetSqlStringCommand(sql);
            dba.AddInParameter(cmd, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
            if (version > 0)
            {
                dba.AddInParameter(cmd, "@Version", System.Data.DbType.Decimal, version);
            }
            // The timestamp comes from the local clock of the machine running this code.
            dba.AddInParameter(cmd, "@CurrentDate", System.Data.DbType.DateTime, DateTime.Now);
            dba.ExecuteNonQuery(cmd);
        }

        #endregion
    }

}
