/*
 * Holds a category and a schedule type as a serializable data contract. Both the constructor and
 * the deserializing hook call the empty Initialize, so every member starts at its type's default.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.JobSchedulers
{
    [DataContract]
    public class JobScheduleFilter
    {
        #region Constructors

        public JobScheduleFilter()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public ScheduleType ScheduleType { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
        }

        /// <summary>
        /// DataContractSerializer does not run the constructor, so this hook is where defaults
        /// would be set before members are read.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
