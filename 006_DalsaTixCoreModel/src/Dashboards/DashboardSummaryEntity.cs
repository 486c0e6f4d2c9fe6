/*
 * Summarizes a dashboard as a data contract: its reference, status, id, name, access rights and
 * category id. Initialize, run from the constructor and before deserialization, creates Ref and
 * sets Status to New; AccessRights and the string members stay null until assigned.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class DashboardSummaryEntity
    {
        public DashboardSummaryEntity()
        {
            Initialize();
        }

        [DataMember]
        public DashboardRefEntity Ref { get; set; }

        [DataMember]
        public DashboardStatus Status { get; set; }

        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public DashboardResourceCollection AccessRights { get; set; }

        [DataMember]
        public String CategoryId { get; set; }

        /// <summary>
        /// Returns Ref.Name, which is null until a name is set on the Ref that Initialize created.
        /// </summary>
        public override string ToString()
        {
            return Ref.Name;
        }

        public virtual void Dispose() { }

        private void Initialize()
        {
            Ref = new DashboardRefEntity();
            Status = DashboardStatus.New;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
