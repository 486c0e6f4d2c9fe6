/*
 * Wraps Garrotix document-signing settings in a workflow activity node and converts that node to
 * and from the core model. The constructor and MapProperties both leave the node non-automatic in
 * colour group 9. ConvertToCoreModel lets the base build the core node and then attaches the
 * converted settings. ConvertFromCoreModel copies the base members first and then fills the
 * settings object the constructor created.
 */
namespace Agility.Sdk.Model.Integration.Garrotix
{
    using System.CodeDom.Compiler;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Core.Model.Nodes;
    using Agility.Sdk.Model.Interfaces;
    using Agility.Sdk.Model.Nodes;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// SignDocumentsActivity Class
    /// </summary>
    [DataContract(Name = "SignDocumentsActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SignDocumentsActivity : Agility.Sdk.Model.Nodes.ActivityNode, IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        #region Constructors and Destructor

        public SignDocumentsActivity()
        {
            // Both conversions below use this settings object without a null check, so it is
            // created before anything else can touch it.
            this.ActivitySettings = new SignDocumentsActivitySettings2();
            base.Automatic = false;
            base.NodeColorGroup = 9;
        }
        #endregion Constructors and Destructor

        #region Public Methods
        /// <summary>
        /// Allows this node to map itself
        /// </summary>
        /// <param name="nodeToMap"></param>
        public void MapProperties(Sdk.Model.Nodes.Node nodeToMap)
        {
            base.MapProperties(nodeToMap);
            // These are reapplied after base.MapProperties, so whatever that call assigns to these
            // two members, a mapped node ends non-automatic in group 9, as a new one does.
            base.Automatic = false;
            base.NodeColorGroup = 9;
        }


        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // The cast relies on the base class creating the Garrotix core node type for this
            // class. Any other type throws InvalidCastException.
            DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivity coreModelObject = (DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivity)base.ConvertToCoreModel();
            // Works only while ActivitySettings still holds an object, either the one from the
            // constructor or one assigned later.
            coreModelObject.ActivitySettings = this.ActivitySettings.ConvertToCoreModel();
            return (DalsaTix.Core.Model.Nodes.Node)coreModelObject;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The base members are copied before the cast below, so a core node of the wrong type
            // throws only after those members have already changed.
            base.ConvertFromCoreModel(coreModelObject);
            DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivity coreNode = (DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivity)coreModelObject;
            // The settings are filled in place rather than replaced, so the existing settings
            // object keeps its identity across the conversion.
            this.ActivitySettings.ConvertFromCoreModel(coreNode.ActivitySettings); }
    }
        #endregion Public Methods
}
