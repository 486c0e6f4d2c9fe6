using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Widgets
{
    /// <summary>
    /// Data contract for one desktop: its name, description and positioned widgets. ViewType has no
    /// DataMember attribute, so it is never serialized and arrives as zero on the far side.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DesktopInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Widgets.DesktopInfo>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new DesktopInfo instance
        /// </summary>
        public DesktopInfo()
        {
            // Name and Description start as empty strings rather than null; DesktopWidgets is not
            // created here and may be null until assigned or converted from the core model.
            Name = string.Empty;
            Description = string.Empty;
        }

        #endregion

        #region Properties


        /// <summary>
        /// ViewType
        /// </summary>
        public short ViewType { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [DataMember]
        public string Description { get; set; }



        /// <summary>
        /// A collection of desktop widgets contained in the Desktop
        /// </summary>
        [DataMember]
        public DesktopWidgetCollection DesktopWidgets { get; set; }



        


        /// <summary>
        /// Extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Widgets.DesktopInfo> Members

        /// <summary>
        /// converts to core model
        /// </summary>
        public DalsaTix.Core.Model.Widgets.DesktopInfo ConvertToCoreModel()
        {
            // ViewType is cast straight to the core enum, so the short must match one of that
            // enum's underlying values; for example 2 becomes the member whose value is 2.
            var result = new DalsaTix.Core.Model.Widgets.DesktopInfo
                             {
                                 Description = Description,
                               
                                 Name = Name,
                                 ViewType = (DalsaTix.Core.Model.Enumerations.ViewType) ViewType
                             };

            // Widgets are copied one by one into the collection of the new core object.
            if (DesktopWidgets != null)
            {
                var desktopWidgets =  DesktopWidgets.ConvertToCoreModel();

                foreach (var item in desktopWidgets)
                    result.DesktopWidgets.Add(item);
            }

            return result;
        }

        /// <summary>
        /// converts from core model
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Widgets.DesktopInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Description = coreModelObject.Description;
            if (coreModelObject.DesktopWidgets != null)
            {
                if (DesktopWidgets == null)
                    DesktopWidgets = new DesktopWidgetCollection();
                DesktopWidgets.ConvertFromCoreModel(coreModelObject.DesktopWidgets);
            }
            Name = coreModelObject.Name;
            // The enum is narrowed back to short, which matches the cast used when converting to
            // the core model.
            ViewType = (short) coreModelObject.ViewType;
        }

        #endregion
    
    }
}
