/*
 * Holds a header look: a color, an optional gradient toward a second color, a font color and an
 * icon asset. It converts these to and from the core model. The constructor fills every member
 * with defaults through Initialize, so a new instance is complete before any conversion. Colors
 * are plain strings and are copied without parsing.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    using Cm = DalsaTix.Core.Model;
    
    [DataContract(Name="GenAIControlStyleSettings", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public partial class GenAIControlStyleSettings : ICoreModelConvertible<Cm.Server.GenAIControlStyleSettings>
    {
        /// <summary>
        /// Initialize runs before the caller can set anything, so values assigned afterwards
        /// override the defaults.
        /// </summary>
        public GenAIControlStyleSettings()
        {
            Initialize();
        }
        
        private string headerColor;
        [DataMember(Name="HeaderColor", IsRequired=false, Order=0)]
		public string HeaderColor 
		{
            get 
			{
                return this.headerColor;
            }
            set 
			{
                this.headerColor = value;
            }
        }
        
        private bool applyGradient;
        [DataMember(Name="ApplyGradient", IsRequired=false, Order=1)]
		public bool ApplyGradient 
		{
			get
			{
				return this.applyGradient;
			}
			set
			{
				if (this.applyGradient != value)
				{
					this.applyGradient = value;
				}
			}
		}
        private string fadeToColor;
        [DataMember(Name="FadeToColor", IsRequired=false, Order=2)]
		public string FadeToColor 
		{
			get
			{
				return this.fadeToColor;
			}
			set
			{
				if (this.fadeToColor != value)
				{
					this.fadeToColor = value;
				}
			}
		}
        
        /// <summary>
        /// Defaults to an image asset named speech_bubble.png. When set to null, it is left out of
        /// the core object.
        /// </summary>
        [DataMember(Name="Icon", IsRequired=false, Order=3)]
		public Agility.Sdk.Model.Assets.AssetIdentity Icon { get; set; }
        
        [DataMember(Name="HeaderFontColor", IsRequired=false, Order=4)]
		public string HeaderFontColor { get; set; }
        
		#region ICoreModelConvertible<GenAIControlStyleSettings> Members

        public Cm.Server.GenAIControlStyleSettings ConvertToCoreModel()
        {
            Cm.Server.GenAIControlStyleSettings local_cm = new Cm.Server.GenAIControlStyleSettings();
            local_cm.ApplyGradient = this.ApplyGradient;
            local_cm.HeaderColor = this.HeaderColor;
            local_cm.FadeToColor = this.FadeToColor;
            local_cm.HeaderFontColor = this.HeaderFontColor;
            // With no Icon, the core object's Icon stays as the core constructor made it.
            if(this.Icon != null)
            {
				local_cm.Icon = this.Icon.ConvertToCoreModel();
			}
            return local_cm;
        }
        
        public void ConvertFromCoreModel(Cm.Server.GenAIControlStyleSettings coreModelObject)
        {
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ApplyGradient = coreModelObject.ApplyGradient;
            this.HeaderColor = coreModelObject.HeaderColor;
            this.FadeToColor = coreModelObject.FadeToColor;
            this.HeaderFontColor = coreModelObject.HeaderFontColor;
            // A core object without an Icon leaves the current one in place, which after
            // construction is the default speech bubble image. An existing Icon is updated in
            // place rather than replaced.
            if(coreModelObject.Icon != null)
            {
				if(this.Icon == null)
				{
					this.Icon = new Agility.Sdk.Model.Assets.AssetIdentity();
				}
				this.Icon.ConvertFromCoreModel(coreModelObject.Icon);
			}
		}

        #endregion

        /// <summary>
        /// Sets the defaults: gradient on, fixed header, fade and font color strings, and an image
        /// icon. The asset type is stored as the short value of the core Image enumeration member,
        /// because AssetIdentity takes it as a short.
        /// </summary>
        private void Initialize()
        {
            this.ApplyGradient = true;
            this.HeaderColor = "#FF8D28E5FF";
            this.FadeToColor = "#FF159BE5FF";
            this.HeaderFontColor = "#FFFFFFFFFF";
            this.Icon = new Agility.Sdk.Model.Assets.AssetIdentity { Name = "speech_bubble.png", AssetType = (short)DalsaTix.Core.Model.Enumerations.AssetType.Image };
        }
    }
}
