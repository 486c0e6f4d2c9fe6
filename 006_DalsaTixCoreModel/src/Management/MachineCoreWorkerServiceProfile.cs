/*
 * Pairs a core worker service profile with a refresh interval and last modified date for a
 * machine, as a data contract.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class MachineCoreWorkerServiceProfile
    {
        #region Constructors

        public MachineCoreWorkerServiceProfile()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        /// <summary>
        /// The constructor creates nothing, so Profile stays null until assigned or supplied by a
        /// payload.
        /// </summary>
        [DataMember]
        public CoreWorkerServiceProfile Profile { get; set; }

        [DataMember]
        public int ServiceProfileRefreshInSeconds { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        private void Initialize()
        {
        }

        #endregion
    }
}
