using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// FieldAlternative2 information which corresponds to one field
    /// </summary>        
    [DataContract(
        Name = "FieldAlternative2",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]        
    public class FieldAlternative2 : FieldAlternative, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldAlternative>
    {
        public FieldAlternative2() { }

        /// <summary>
        /// These orders apply within this class. DataContractSerializer writes the inherited
        /// FieldAlternative members first, then Height, Left, Top and Width.
        /// </summary>
        [DataMember(Name = "Height", Order = 1, IsRequired = false)]
        public int Height { get; set; }

        [DataMember(Name = "Left", Order = 2, IsRequired = false)]
        public int Left { get; set; }

        [DataMember(Name = "Top", Order = 3, IsRequired = false)]
        public int Top { get; set; }

        [DataMember(Name = "Width", Order = 4, IsRequired = false)]
        public int Width { get; set; }       

        #region ICoreObjectConvertible Member

        /// <summary>
        /// Converts this model to its core object representation
        /// </summary>
        /// <returns>Core TaldeRo FieldAlternative object</returns>
        public new DalsaTix.Core.Model.Capture.FieldAlternative ConvertToCoreModel()
        {
            // This method hides the base one with new, so a call through a FieldAlternative
            // reference runs the base version and drops the four geometry values. The base fills
            // the inherited members, and geometry is then set on the same object.
            var coreModelObject = base.ConvertToCoreModel();
            coreModelObject.Height = Height;
            coreModelObject.Left = Left;
            coreModelObject.Top = Top;
            coreModelObject.Width = Width;
            return coreModelObject;
        }

        /// <summary>
        /// Sets the properties of this class using information from the 
        /// corresponding core object 
        /// </summary>
        /// <param name="coreModelObject">Core TaldeRo FieldAlternative object</param>
        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FieldAlternative coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Validation comes first so that base.ConvertFromCoreModel is never reached with null.
            base.ConvertFromCoreModel(coreModelObject);
            Height = coreModelObject.Height;
            Left = coreModelObject.Left;
            Top = coreModelObject.Top;
            Width = coreModelObject.Width;
        }

        #endregion
    }
}
