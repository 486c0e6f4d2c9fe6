using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Performs a fuzzy search and autofills fields on a form.
    /// </summary>
    [DataContract()]
    public class FuzzySearchAction : FormAction
    {

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FuzzySearchAction()
        {
            // FuzzySearch is created here, so ClearControlMappingsInNormalFormAction can reach its
            // mapping collection.
            this.Initialize();
        }
        #endregion

        #region FuzzySearch Property
        /// <summary>
        /// Database to search against.
        /// </summary>
        [DataMember()]
        public FuzzySearch FuzzySearch { get; set; }
        #endregion

        #region IsServerSideEvent Method
        /// <summary>
        /// Returns if this event is server side.
        /// </summary>
        /// <returns> If this event is server side. </returns>
        public override bool IsServerSideEvent()
        {
            // False marks this action as one not run on the server.
            return false;
        }
        #endregion

        #region ClearControlMappingsInNormalFormAction
        /// <summary>
        /// Clears the control mappings inside the normal form action.
        /// </summary>
        /// <param name="controlName"> Name of the control to clear. </param>
        /// <param name="controlId"> Id of the control to clear. </param>
        /// <param name="isDelete">If the operation is Delete</param>
        /// <returns> If the control was deleted. </returns>
        public override bool ClearControlMappingsInNormalFormAction(string controlName, string controlId, bool isDelete)
        {
            // Removes every field mapping whose DocumentTypeField uses the control and reports
            // true only if at least one was removed. controlId and isDelete are not used.
            return FuzzySearch.FieldMappingCollection.RemoveAll(x => IsControlUsed(x.DocumentTypeField, controlName)) != 0;
        }
        #endregion

        #region Method to Initialize object

        /// <summary>
        /// Default initialization on constructor
        /// </summary>
        private void Initialize()
        {
            this.FuzzySearch = new Model.Forms.Events.FuzzySearch();
        }
        #endregion

        #region OnDeserializing  
        /// <summary>
        /// OnDeserializing (for versioning)
        /// </summary>
        /// <param name="context"> The context. </param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer skips constructors, so this sets FuzzySearch before the
            // members are read. A serialized FuzzySearch then replaces it; if absent, the default
            // stays.
            Initialize();
        }
        #endregion

    }
}
