using System;
using System.Data;
using System.Runtime.InteropServices.ComTypes;
using System.ServiceModel.Channels;
using Agility.Sdk.Model;
using Agility.Sdk.Model.DataAccess;
using DalsaTix.Common.Utilities;
using System.Security;
using System.Security.Permissions;
using Agility.Sdk.Model.Interfaces.Services;

namespace TaldeRo.Sdk
{
    /// <summary>
    ///     Wrapper class for DataAccessService
    /// </summary>
    public class DataAccessService
    {
        /// <summary>
        /// Null unless the binding constructor was used; it is forwarded to every channel factory
        /// this class creates.
        /// </summary>
        private Binding binding;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataAccessService" /> class.
        /// </summary>
        public DataAccessService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataAccessService" /> class.
        /// </summary>
        /// <param name="binding">The binding.</param>
        public DataAccessService(Binding binding)
        {
            // Set before storing the binding so any channel created later uses the configured
            // protocol.
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        ///     Gets the storage object information.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="connectionSecret">The connection secret.</param>
        /// <param name="dasObjectType">Type of the storage object.</param>
        [SecuritySafeCritical]
        public DASObjectCollection GetDASObjectInfo(string sessionId, string connectionString, string connectionSecret, short dasObjectType)
        {
            try
            {
                // Elevation is scoped to this call alone and is undone in the finally, even when
                // the service throws.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                // Factory lifetime is limited to one call; callers can share an instance without
                // sharing a channel.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    // The connection string and secret go over the channel unchanged; nothing is
                    // validated or masked on this side.
                    return service.GetDASObjectInfo(sessionId, connectionString, connectionSecret, dasObjectType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Gets the storage object parameters.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="connectionSecret">The connection secret.</param>
        /// <param name="procedureName">Name of the procedure.</param>
        [SecuritySafeCritical]
        public DASParamCollection GetDASParameterInfo(string sessionId, string connectionString, string connectionSecret, string procedureName)
        {
            try
            {
                // The assert comes first and sits inside the try, so the revert in the finally
                // always pairs with it.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.GetDASParameterInfo(sessionId, connectionString, connectionSecret, procedureName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Gets the storage object columns.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="connectionSecret">The connection secret.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="dasObjectType">Type of the storage object.</param>
        [SecuritySafeCritical]
        public DASFieldCollection GetDASFieldInfo(string sessionId, string connectionString, string connectionSecret, string objectName, short dasObjectType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.GetDASFieldInfo(sessionId, connectionString, connectionSecret, objectName, dasObjectType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Previews the query results.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="connectionSecret">The connection secret.</param>
        /// <param name="queryStatement">The query statement.</param>
        /// <param name="multipleRows">if set to <c>true</c> [multiple rows].</param>
        [SecuritySafeCritical]
        public string PreviewQueryResults(
            string sessionId,
            string connectionString,
            string connectionSecret,
            string queryStatement,
            bool multipleRows
        )
        {
            try
            {
                // Preview returns the server's string result as is, whether one row or many is
                // requested.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.PreviewQueryResults(
                        sessionId,
                        connectionString,
                        connectionSecret,
                        queryStatement,
                        multipleRows);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Interrogates DAS SQL
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dasXml">The DAS XML.</param>
        [SecuritySafeCritical]
        public DASInformation InterrogateDasSql(string sessionId, string dasXml)
        {
            try
            {
                // The DAS XML is passed through unparsed; malformed XML is reported by the
                // service, not here.
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.InterrogateDasSql(sessionId, dasXml);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Executes the non query.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dasXml">The DAS XML.</param>
        /// <param name="parametersValueCollection">The parameters value collection.</param>
        [SecuritySafeCritical]
        public int ExecuteNonQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection)
        {

            try
            {
                // Returns the server's integer result without interpreting it.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.ExecuteNonQuery(sessionId, dasXml, parametersValueCollection);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Executes the stored procedure.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dasXml">The DAS XML.</param>
        /// <param name="parametersValueCollection">The parameters value collection.</param>
        [SecuritySafeCritical]
        public StoredProcResults ExecuteStoredProcedure(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.ExecuteStoredProcedure(sessionId, dasXml, parametersValueCollection);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Executes the query.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="dasXml">The DAS XML.</param>
        /// <param name="parametersValueCollection">The parameters value collection.</param>
        [SecuritySafeCritical]
        public DataSet ExecuteQuery(string sessionId, string dasXml, DASParamValueCollection parametersValueCollection)
        {
            try
            {
                // The DataSet is built by the service; this wrapper only relays it.
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    return service.ExecuteQuery(sessionId, dasXml, parametersValueCollection);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Gets the storage object information.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variableId">Variable id.</param>
        /// <param name="dasObjectType">Type of the storage object.</param>
        [SecuritySafeCritical]
        public DASObjectCollection GetDASObjectInfo2(string sessionId, string variableId, short dasObjectType)
        {
            // The "2" variants name the connection by a variable id instead of a connection
            // string.
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    // The variable id is sent in the connection string slot, and the secret slot
                    // always receives an empty string.
                    return service.GetDASObjectInfo(sessionId, variableId, string.Empty, dasObjectType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Gets the storage object parameters.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variableId">Variable id.</param>
        /// <param name="procedureName">Name of the procedure.</param>
        [SecuritySafeCritical]
        public DASParamCollection GetDASParameterInfo2(string sessionId, string variableId, string procedureName)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    // Same mapping as GetDASObjectInfo2: variable id as connection string, empty
                    // secret.
                    return service.GetDASParameterInfo(sessionId, variableId, string.Empty, procedureName);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Gets the storage object columns.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variableId">Variable id.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="dasObjectType">Type of the storage object.</param>
        [SecuritySafeCritical]
        public DASFieldCollection GetDASFieldInfo2(string sessionId, string variableId, string objectName, short dasObjectType)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    // The variable id fills the connection string argument and the secret is
                    // always empty.
                    return service.GetDASFieldInfo(sessionId, variableId, string.Empty, objectName, dasObjectType);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }

        /// <summary>
        ///     Previews the query results.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="variableId">Variable id.</param>
        /// <param name="queryStatement">The query statement.</param>
        /// <param name="multipleRows">if set to <c>true</c> [multiple rows].</param>
        [SecuritySafeCritical]
        public string PreviewQueryResults2(
            string sessionId,
            string variableId,
            string queryStatement,
            bool multipleRows
        )
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();
                using (var channelFactory = SdkServicesCommunicator.CreateSdkDataAccessServiceChannelFactory(this.binding))
                {
                    var service = channelFactory.CreateChannel();
                    // Calls the same operation as PreviewQueryResults, with the variable id in the
                    // connection string position and an empty secret.
                    return service.PreviewQueryResults(
                        sessionId,
                        variableId,
                        string.Empty,
                        queryStatement,
                        multipleRows);
                }
            }
            finally
            {
                PermissionSet.RevertAssert();
            }
        }
    }
}
