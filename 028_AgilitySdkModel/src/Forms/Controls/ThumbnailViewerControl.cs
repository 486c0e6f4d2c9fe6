/*
 * Describes a thumbnail viewer form control as a serializable data contract with a single layout
 * setting stored as a short, and maps it to and from the core-model control by running the
 * inherited conversion and then casting the layout between the short and the core
 * ThumbnailViewerLayout enum. Both constructors set the layout to 0 through Initialize.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Sdk.Model.Server;
    
    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="ThumbnailViewerControl")]
    public class ThumbnailViewerControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        
        /// <summary>
        /// Any short is accepted; the value is only given meaning by the core enum it is cast to.
        /// </summary>
        private short layout;

        public ThumbnailViewerControl()
        {
            this.Initialize();
        }
        
        /// <summary>
        /// Passes the form identity and the constant 82 to the base constructor before applying the
        /// same default layout.
        /// </summary>
        public ThumbnailViewerControl(FormIdentity formIdentity) : 
                base(formIdentity, 82)
        {
            this.Initialize();
        }
        
        [DataMember(Name="Layout", Order=1, IsRequired=false)]
        public short Layout
        {
            get
            {
                return this.layout;
            }
            // No equality check: every assignment, even of the current value, raises
            // PropertyChanged, including the one made by Initialize during construction.
            set
            {
                this.layout = value;
                this.OnPropertyChanged("Layout");
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.ThumbnailViewerControl coreModelObject = new DalsaTix.Core.Model.Forms.Controls.ThumbnailViewerControl(this.FormIdentity.ConvertToCoreModel());
            coreModelObject = ((DalsaTix.Core.Model.Forms.Controls.ThumbnailViewerControl)(this.ConvertToCoreModel(coreModelObject)));
            // Cast without a range check, so a short outside the enum's named values is passed
            // through unchanged.
            coreModelObject.Layout = ((DalsaTix.Core.Model.Enumerations.ThumbnailViewerLayout)(this.Layout));
            return coreModelObject;
        }
        
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Callers must pass a core thumbnail viewer control: the as cast yields null for any
            // other type, and the read below depends on it.
            DalsaTix.Core.Model.Forms.Controls.ThumbnailViewerControl coreObject = (coreModelObject as DalsaTix.Core.Model.Forms.Controls.ThumbnailViewerControl);
            base.ConvertFromCoreModel(coreModelObject);
            // Returns the enum to its underlying number; a round trip keeps the same short value.
            this.Layout = ((short)(coreObject.Layout));
        }

        /// <summary>
        /// Shared by both constructors so they start from the same layout.
        /// </summary>
        private void Initialize()
        {
            this.Layout = 0;
        }
    }
}
