/*
 * Describes a form control that shows a document from a content site, as a serializable data
 * contract holding the site identity, the mapped document id, display toggles, visibility and
 * border. Setters raise a change notification only when a value differs. ConvertToCoreModel
 * obtains the core control from the virtual CreateCoreViewer, runs the inherited conversion on it,
 * then copies the settings, converting the site identity and document id only when they are set.
 * ConvertFromCoreModel runs the inherited conversion first and converts the two nested objects
 * into the instances the constructors created, leaving them unchanged when the core values are
 * null.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Server;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="PerceptiveViewerControl")]
    public class PerceptiveViewerControl : FormControl, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        
        /// <summary>
        /// Created by both constructors and later filled in place by ConvertFromCoreModel rather
        /// than replaced.
        /// </summary>
        private IntegrationSiteIdentity2 perceptiveContentSiteIdentity;
        
        /// <summary>
        /// Like the site identity, created up front so ConvertFromCoreModel can fill it without
        /// allocating.
        /// </summary>
        private MappedItem documentId;
        
        private bool showProperties;
        
        private bool showForms;
        
        private bool showThumbnails;
        
        private bool visible;
        
        /// <summary>
        /// Held as a short here but an enum on the core control; the conversions cast between the
        /// two.
        /// </summary>
        private short border;
        
        public PerceptiveViewerControl()
        {
            this.PerceptiveContentSiteIdentity = new IntegrationSiteIdentity2();
            this.DocumentId = new MappedItem();
        }
        
        /// <summary>
        /// Passes the form identity and the constant 84 to the base constructor, then creates the
        /// two nested objects like the parameterless constructor.
        /// </summary>
        public PerceptiveViewerControl(FormIdentity formIdentity) : 
                base(formIdentity, 84)
        {
            this.PerceptiveContentSiteIdentity = new IntegrationSiteIdentity2();
            this.DocumentId = new MappedItem();
        }
        
        /// <summary>
        /// Optional on the wire; this class's members follow the inherited ones and are ordered by
        /// these Order values.
        /// </summary>
        [DataMember(Name="PerceptiveContentSiteIdentity", Order=1, IsRequired=false)]
        public IntegrationSiteIdentity2 PerceptiveContentSiteIdentity
        {
            get
            {
                return this.perceptiveContentSiteIdentity;
            }
            set
            {
                // Reference comparison unless the type overloads the operator, so a new instance
                // with equal contents still raises the notification.
                if ((this.perceptiveContentSiteIdentity != value))
                {
                    this.perceptiveContentSiteIdentity = value;
                    this.OnPropertyChanged("PerceptiveContentSiteIdentity");
                }
            }
        }
        
        [DataMember(Name="DocumentId", Order=2, IsRequired=false)]
        public MappedItem DocumentId
        {
            get
            {
                return this.documentId;
            }
            set
            {
                if ((this.documentId != value))
                {
                    this.documentId = value;
                    this.OnPropertyChanged("DocumentId");
                }
            }
        }
        
        [DataMember(Name="ShowProperties", Order=3, IsRequired=false)]
        public bool ShowProperties
        {
            get
            {
                return this.showProperties;
            }
            set
            {
                if ((this.showProperties != value))
                {
                    this.showProperties = value;
                    this.OnPropertyChanged("ShowProperties");
                }
            }
        }
        
        [DataMember(Name="ShowForms", Order=4, IsRequired=false)]
        public bool ShowForms
        {
            get
            {
                return this.showForms;
            }
            set
            {
                if ((this.showForms != value))
                {
                    this.showForms = value;
                    this.OnPropertyChanged("ShowForms");
                }
            }
        }
        
        [DataMember(Name="ShowThumbnails", Order=5, IsRequired=false)]
        public bool ShowThumbnails
        {
            get
            {
                return this.showThumbnails;
            }
            set
            {
                if ((this.showThumbnails != value))
                {
                    this.showThumbnails = value;
                    this.OnPropertyChanged("ShowThumbnails");
                }
            }
        }
        
        [DataMember(Name="Visible", Order=6, IsRequired=false)]
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                if ((this.visible != value))
                {
                    this.visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }
        
        [DataMember(Name="Border", Order=7, IsRequired=false)]
        public short Border
        {
            get
            {
                return this.border;
            }
            set
            {
                if ((this.border != value))
                {
                    this.border = value;
                    this.OnPropertyChanged("Border");
                }
            }
        }
        
        /// <summary>
        /// Builds a new core viewer each call without changing this object.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core object comes from CreateCoreViewer, so a subclass that overrides it
            // receives the same copying below for its own core type.
            DalsaTix.Core.Model.Forms.Controls.PerceptiveViewerControl coreModelObject = this.CreateCoreViewer(this.FormIdentity.ConvertToCoreModel());
            // The result of the inherited overload must still be a core viewer control, or this
            // cast throws InvalidCastException.
            coreModelObject = ((DalsaTix.Core.Model.Forms.Controls.PerceptiveViewerControl)(this.ConvertToCoreModel(coreModelObject)));
            // When the site identity is null it is skipped and the core control keeps the value it
            // got from its own constructor.
            if ((this.PerceptiveContentSiteIdentity != null))
            {
                coreModelObject.PerceptiveContentSiteIdentity = this.PerceptiveContentSiteIdentity.ConvertToCoreModel();
            }
            if ((this.DocumentId != null))
            {
                coreModelObject.DocumentId = this.DocumentId.ConvertToCoreModel();
            }
            coreModelObject.ShowProperties = this.ShowProperties;
            coreModelObject.ShowForms = this.ShowForms;
            coreModelObject.ShowThumbnails = this.ShowThumbnails;
            coreModelObject.Visible = this.Visible;
            // The short is cast to the core BorderStyle enum without a range check, so any short
            // value passes; for example 3 becomes (BorderStyle)3 here and 3 again in
            // ConvertFromCoreModel.
            coreModelObject.Border = ((DalsaTix.Core.Model.Enumerations.BorderStyle)(this.Border));
            return coreModelObject;
        }
        
        /// <summary>
        /// Builds the server control that ConvertToCoreModel fills; a derived viewer builds its own kind.
        /// </summary>
        protected virtual DalsaTix.Core.Model.Forms.Controls.PerceptiveViewerControl CreateCoreViewer(DalsaTix.Core.Model.Forms.FormIdentity formIdentity)
        {
            return new DalsaTix.Core.Model.Forms.Controls.PerceptiveViewerControl(formIdentity);
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Null input is rejected before any field is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Callers must pass a core viewer control: for any other type the as cast yields null,
            // and the reads below depend on it.
            DalsaTix.Core.Model.Forms.Controls.PerceptiveViewerControl coreObject = (coreModelObject as DalsaTix.Core.Model.Forms.Controls.PerceptiveViewerControl);
            base.ConvertFromCoreModel(coreModelObject);
            // A null core value leaves the local object as it was rather than clearing it.
            if ((coreObject.PerceptiveContentSiteIdentity != null))
            {
                // Relies on the local instance being non-null, which both constructors arrange.
                this.PerceptiveContentSiteIdentity.ConvertFromCoreModel(coreObject.PerceptiveContentSiteIdentity);
            }
            if ((coreObject.DocumentId != null))
            {
                this.DocumentId.ConvertFromCoreModel(coreObject.DocumentId);
            }
            this.ShowProperties = coreObject.ShowProperties;
            this.ShowForms = coreObject.ShowForms;
            this.ShowThumbnails = coreObject.ShowThumbnails;
            this.Visible = coreObject.Visible;
            // The enum goes back to its underlying number, undoing the cast in ConvertToCoreModel.
            this.Border = ((short)(coreObject.Border));
        }
    }
}
