/*
 * Data contract carrying one flag, RemoveCaptureSolutionAssociation, for deleting a form; it
 * defaults to false because Initialize sets nothing.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DeleteFormOptions
    {

        #region Constructors

        public DeleteFormOptions()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public bool RemoveCaptureSolutionAssociation { get; set; }

        #endregion Public properties

        #region Private methods
        private void Initialize()
        {

        }
        #endregion Private methods
        #region item serialization methods

        /// <summary>
        /// Gives deserialized instances the same Initialize step as constructed ones.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
