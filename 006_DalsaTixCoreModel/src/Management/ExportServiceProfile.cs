/*
 * Holds the settings of an export service profile: its identity, activity order, reset interval
 * and activity timeout. Nothing is created on construction, so Identity starts null.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class ExportServiceProfile
    {
        #region Constructors

        public ExportServiceProfile()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        [DataMember]
        public ServiceProfileIdentity Identity { get; set; }

        /// <summary>
        /// Int16, so values must fit from -32768 to 32767.
        /// </summary>
        [DataMember]
        public Int16 CoreWorkerActivityOrder { get; set; }

        [DataMember]
        public Int32 CoreWorkerResetActivityIntervalInSeconds { get; set; }

        [DataMember]
        public Int32 CoreWorkerActivityTimeoutIntervalInMinutes { get; set; }

        private void Initialize()
        {
        }

        #endregion
    }
}
