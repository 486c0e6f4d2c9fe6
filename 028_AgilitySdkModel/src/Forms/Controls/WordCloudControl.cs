using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Integration.AI;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// A version of the WordCloud Control
    /// </summary>
    [DataContract(Name = "WordCloudControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WordCloudControl : FormControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the WordCloudControl class.
        /// </summary>
        public WordCloudControl()
        {
            Initialize();
        }

        /// <summary>
        /// A version of the WordCloud Control.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public WordCloudControl(FormIdentity formIdentity)
            : base(formIdentity, (short)99)
        {
            Initialize();
        }
        #endregion

        #region Data contract members
        /// <summary>
        /// This member is used for XmlSerialization and DataContractSerialization purposes.
        /// </summary>
        [DataMember(Name = "Visible", Order = 0, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the session id related with the control instance.
        /// </summary>
        /// <value>The session id related with the control instance.</value>
        [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// Perform keyword analysis in the document related with the selected field.
        /// Used to identify the system behaviour in case that keywords are identified by an external source.
        /// </summary>
        [DataMember(Name = "PerformKeyWordAnalysis", Order = 2, IsRequired = false)]
        public bool PerformKeyWordAnalysis { get; set; }

		/// <summary>
		/// AI Provider Name
		/// </summary>
		[DataMember(Name = "AIProviderName", Order = 3, IsRequired = false)]
		public string AIProviderName { get; set; }

        /// <summary>
        /// Document Source
        /// </summary>
        [DataMember(Name = "DocumentSource", Order = 4, IsRequired = false)]
        public MappedItem DocumentSource { get; set; }

        /// <summary>
        /// Source Format.
        /// </summary>
        [DataMember(Name = "SourceFormat", Order = 5, IsRequired = false)]
        public short SourceFormat { get; set; }

        /// <summary>
        /// Keyword Source
        /// </summary>
        [DataMember(Name = "KeywordSource", Order = 6, IsRequired = false)]
        public MappedItem KeywordSource { get; set; }

        /// <summary>
        /// Font Base Colour.
        /// </summary>
        [DataMember(Name = "FontBaseColour", Order = 7, IsRequired = false)]
        public string FontBaseColour { get; set; }

        /// <summary>
        /// Font.
        /// </summary>
        [DataMember(Name = "Font", Order = 8, IsRequired = false)]
        public string Font { get; set; }

        /// <summary>
        /// Max Font Size.
        /// </summary>
        [DataMember(Name = "MaxFontSize", Order = 9, IsRequired = false)]
        public int MaxFontSize { get; set; }


        /// <summary>
        /// Min Font Size.
        /// </summary>
        [DataMember(Name = "MinFontSize", Order = 10, IsRequired = false)]
        public int MinFontSize { get; set; }

        #endregion

        #region Public methods
        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns></returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
    public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // Builds a fresh core object on every call, so the SDK instance is never shared with
            // it. The inherited overload copies the base control members first, and its result is
            // cast back, so that overload must hand back a core WordCloudControl.
            DalsaTix.Core.Model.Forms.Controls.WordCloudControl coreModelObject = new
                DalsaTix.Core.Model.Forms.Controls.WordCloudControl(FormIdentity.ConvertToCoreModel());

            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.WordCloudControl)ConvertToCoreModel(coreModelObject);

            // Each MappedItem is converted only when set. A null leaves the core member at
            // whatever the core constructor gave it; nothing is cleared.
            if (SessionId != null)
            {
                coreModelObject.SessionId = SessionId.ConvertToCoreModel();
            }

            coreModelObject.Visible = Visible;
            coreModelObject.PerformKeyWordAnalysis = PerformKeyWordAnalysis;
            coreModelObject.AIProviderName = AIProviderName;

            if (DocumentSource != null)
            {
                coreModelObject.DocumentSource = DocumentSource.ConvertToCoreModel();
            }

            if (KeywordSource != null)
            {
                coreModelObject.KeywordSource = KeywordSource.ConvertToCoreModel();
            }
            // This is a plain numeric cast with no range check. Any short, whether or not the core
            // enum defines it, passes through unchanged. ConvertFromCoreModel casts it back to the
            // same number.
            coreModelObject.SourceFormat = (DalsaTix.Core.Model.Enumerations.WordCloudSourceFormat)SourceFormat;

            coreModelObject.FontBaseColour = FontBaseColour;
            coreModelObject.Font = Font;
            coreModelObject.MaxFontSize = MaxFontSize;
            coreModelObject.MinFontSize = MinFontSize;

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Null is rejected before anything is read. Callers must pass a core WordCloudControl,
            // because the members read below exist only on that type.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Forms.Controls.WordCloudControl coreObject = coreModelObject as
                DalsaTix.Core.Model.Forms.Controls.WordCloudControl;

            base.ConvertFromCoreModel(coreModelObject);

            // The core value is copied into the MappedItem that Initialize created, not assigned
            // over it. A null core member leaves the current SDK value in place, and KeywordSource
            // and DocumentSource follow the same rule.
            if (coreObject.SessionId != null)
            {
                SessionId.ConvertFromCoreModel(coreObject.SessionId);
            }

            Visible = coreObject.Visible;
            PerformKeyWordAnalysis = coreObject.PerformKeyWordAnalysis;
            AIProviderName = coreObject.AIProviderName;

            if (coreObject.DocumentSource != null)
            {
                DocumentSource.ConvertFromCoreModel(coreObject.DocumentSource);
            }

            SourceFormat = (short)coreObject.SourceFormat;

            FontBaseColour = coreObject.FontBaseColour;
            Font = coreObject.Font;
            MaxFontSize = coreObject.MaxFontSize;
            MinFontSize = coreObject.MinFontSize;

            if (coreObject.KeywordSource != null)
            {
                KeywordSource.ConvertFromCoreModel(coreObject.KeywordSource);
            }
        }
        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Initializes the control.
        /// </summary>
        private void Initialize()
        {
            // Defaults for a newly constructed control: visible, with empty MappedItems so
            // ConvertFromCoreModel has instances to copy into. DataContractSerializer runs no
            // constructor, so a deserialized instance gets only what the message carries.
            Visible = true;
            SessionId = new MappedItem();
            DocumentSource = new MappedItem();
            KeywordSource = new MappedItem();
            // Keyword analysis is on by default; without this line, bool's default of false would
            // leave it off.
            PerformKeyWordAnalysis = true;
        }
        #endregion
    }
}
