#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;

#endregion

namespace DalsaTix.Common
{
    /// <summary>
    /// Helper class for the current tenant properties. This class is meant to wrap the remoting wch fields defined 
    /// in each worker domain.
    /// </summary>
    public static class TenantWorkerSettings
    {
        #region CLASS FIELDS

        /// <summary>
        /// Each of these fields is per thread; a field initializer runs only on the first thread to
        /// use the class, so on other threads these start as null, null, null, false and null.
        /// </summary>
        [ThreadStatic]
        private static string tenantCode = null;

        [ThreadStatic]
        private static string environmentName = null;

        [ThreadStatic]
        private static bool? jsonEndpointHeader = null;

        [ThreadStatic]
        private static bool treatDataObjectListAsComplex = false;

        /// <summary>
        /// Because of ThreadStatic, this value starts as null on every thread; the property reads
        /// null as true until it is set.
        /// </summary>
        [ThreadStatic]
        private static bool? addHeaderToDataObjectListField = null;

        /// <summary>
        /// Gets or sets the tenant code.
        /// </summary>
        public static string TenantCode
        {
            get
            {
                return TenantWorkerSettings.tenantCode;
            }

            // The value is not validated, and it stays on the thread until it is overwritten, so
            // pooled threads must set it for each unit of work.
            set
            {
                TenantWorkerSettings.tenantCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the environment name.
        /// </summary>
        public static string EnvironmentName
        {
            get
            {
                return TenantWorkerSettings.environmentName;
            }

            set
            {
                TenantWorkerSettings.environmentName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current web service configuration has the JSON endpoint header based on the Http Context Flag.
        /// </summary>
        /// <value>
        /// <c>true</c> if the current call defines the JSON endpoint header, <c>false</c> otherwise.
        /// </value>
        public static bool? JsonEndpointHeader
        {
            get
            {
                return TenantWorkerSettings.jsonEndpointHeader;
            }

            // The three states differ: null means no value is set for this thread, while false
            // means the header is explicitly absent.
            set
            {
                TenantWorkerSettings.jsonEndpointHeader = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the DataObjectList field is treated as a complex field.
        /// </summary>
        /// <value>
        /// <c>true</c> if DataObjectList field is being created on behalf of the collection; otherwise, <c>false</c>.
        /// </value>
        public static bool TreatDataObjectListAsComplex
        {
            get
            {
                return TenantWorkerSettings.treatDataObjectListAsComplex;
            }

            set
            {
                TenantWorkerSettings.treatDataObjectListAsComplex = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [to add header to DataObjectList field].
        /// This property will be set in case of MsgGateConnecter only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [to add header to DataObjectList field]; otherwise, <c>false</c>.
        /// </value>
        public static bool AddHeaderToDataObjectListField
        {
            get
            {
                return TenantWorkerSettings.addHeaderToDataObjectListField ?? true;
            }

            set
            {
                TenantWorkerSettings.addHeaderToDataObjectListField = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the deployment.
        /// </summary>
        public static string DeploymentName { get; set; }

        /// <summary>
        /// The batch the current thread's work belongs to; null when none.
        /// </summary>
        [ThreadStatic]
        public static string BatchId;

        /// <summary>
        /// Whether the current thread's batch is kept in the in-memory cache; null when not set.
        /// </summary>
        [ThreadStatic]
        public static bool? BatchInMemoryCacheMode;

        /// <summary>
        /// The validation context component of the current thread's work; null when not set.
        /// </summary>
        [ThreadStatic]
        public static short? ValidationExecutionContextComponent;

        /// <summary>
        /// The key under which the current thread's capture data context is stored.
        /// </summary>
        [ThreadStatic]
        public static string CaptureDataContextStorageKey;
        #endregion CLASS FIELDS
    }
}
