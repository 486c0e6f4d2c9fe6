/*
 * Names and identifies a dashboard view. Initialize gives Id a new value from
 * BinaryConverter.GenerateGuid at construction and before deserialization, so an Id read from data
 * replaces the generated one and data without an Id keeps it. The name constructor runs that first
 * and then sets Name, which ToString returns as is.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class DashboardViewRefEntity
    {
        public DashboardViewRefEntity()
        {
            Initialize();
        }
        public DashboardViewRefEntity(string name)
            : this()
        {
            Name = name;
        }
        [DataMember]
        public String Id { get; set; }
        [DataMember]
        public String Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
        public virtual void Dispose() { }

        private void Initialize()
        {
            Id = BinaryConverter.GenerateGuid();
            // DO NOT USE PROPERTIES UNLESS ALL PROPERTIES INSIDE HAVE BEEN INITIALIZED
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
