namespace DalsaTix.Core.Model.Activities
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Skins;

    /// <summary>
    /// The class holds the data specific to an ordinary activity.
    /// </summary>
    [DataContract]
    public class OrdinaryActivity : ActivityNode
    {
        /// <summary>
        /// This constructor will initialize the object.
        /// </summary>
        public OrdinaryActivity()
        {
            // Both constructors set the same node type and color group; keep them in step if
            // either changes.
            NodeType = NodeType.OrdinaryActivity;

            NodeColorGroup = NodeColorGroup.ManualGeneral;
        }

        /// <summary>
        /// This constructor will initialize the object.
        /// </summary>
        /// <param name="process"> Process Instance to which the activity belongs </param>
        /// <param name="skinIdentity"> The skin instance to associate with this object </param>
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "Only the skin id can default to null")]
        public OrdinaryActivity(ProcessSummary process, SkinIdentity skinIdentity = null)
            : base(process)
        {
            NodeType = NodeType.OrdinaryActivity;

            // A null skin is accepted here, since the parameter defaults to null.
            SkinIdentity = skinIdentity;

            NodeColorGroup = NodeColorGroup.ManualGeneral;
        }

        /// <summary>
        /// This method will load the data for the object from the 
        /// repository utilizing the current identity for the object.
        /// </summary>
        public override void LoadFromRepository()
        {
            // The base load runs first so the shared node data is in place before the repository
            // fills in the ordinary-activity part on this same object.
            base.LoadFromRepository();

            RepositoryFactory.CreateActivityRepository().GetOrdinaryActivity(this);
        }

        /// <summary>
        /// This method will save the data for the object to the 
        /// repository utilizing the current identity for the object.
        /// </summary>
        public override void SaveToRepository()
        {
            // The base save runs first; the identity returned by the repository then replaces the
            // current Identity, so callers should read Identity after saving.
            base.SaveToRepository();

            Interfaces.Repository.IActivityRepository activityRepository = RepositoryFactory.CreateActivityRepository();

            Identity = activityRepository.AddOrdinaryActivity(this);
        }
    }
}
