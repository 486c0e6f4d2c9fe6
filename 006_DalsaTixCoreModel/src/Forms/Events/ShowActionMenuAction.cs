using System;
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.ActionMenus;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Show Action Menu - This is an interface action.  This action will popup an action menu that the user can select and execute an action.
    /// </summary>
    [DataContract()]
    public class ShowActionMenuAction : FormAction
    {
        #region Constructor
        /// <summary>
        ///  Default constructor.
        /// </summary>
        public ShowActionMenuAction()
        {
            // Initialize sets the action type, so every instance reports ShowActionMenuAction.
            this.Initialize();
        }
        #endregion

        #region ActionMenuIdentity
        /// <summary>
        /// The action menu to use.
        /// </summary>
        [DataMember()]
        public ActionMenuIdentity ActionMenuIdentity { get; set; }
        #endregion

        #region Method to Initialize object

        /// <summary>
        /// Default initialization on constructor
        /// </summary>
        private void Initialize()
        {
            // This uses Identity from FormAction and assumes it is already set when this runs,
            // both after construction and during deserialization.
            Identity.ActionType = FormActionType.ShowActionMenuAction;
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
            // Deserialization skips constructors, so the action type is restored here before the
            // members are read.
            Initialize();
        }
        #endregion
    }
}
