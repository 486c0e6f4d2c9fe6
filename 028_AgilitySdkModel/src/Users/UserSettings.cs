using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Widgets;

namespace Agility.Sdk.Model.Users
{
    /// <summary>
    /// Data contract for a user's whole layout: desktops, the global and custom widget lists, and
    /// mobile settings. IExtensibleDataObject keeps members this version does not know, so they
    /// survive a round trip.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Users.UserSettings>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new UserSettings instance
        /// </summary>
        public UserSettings()
        {
            // The constructor creates the three collections, so conversion can call into them
            // directly; MobileDeviceSettings is not created here and stays null until assigned.
            Desktops = new DesktopInfoCollection();
            CustomWidgets  = new WidgetInfoCollection();
            GlobalWidgets = new WidgetInfoCollection();
        }

        #endregion

        #region Properties

        /// <summary>
        /// desktops
        /// </summary>
        [DataMember]
        public DesktopInfoCollection Desktops { get; set; }


        /// <summary>
        /// GlobalWidgets
        /// </summary>
        [DataMember]
        public WidgetInfoCollection GlobalWidgets { get; set; }

        /// <summary>
        /// CustomWidgets
        /// </summary>
        [DataMember]
        public WidgetInfoCollection CustomWidgets { get; set; }



        /// <summary>
        /// MobileDeviceSettings
        /// </summary>
        [DataMember]
        public MobileDeviceSettings MobileDeviceSettings { get; set; }




        /// <summary>
        /// Holds unknown members read during deserialization so they are written back out
        /// unchanged.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


       
        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Users.UserSettings> Members

        /// <summary>
        /// converts to core model
        /// </summary>
        public DalsaTix.Core.Model.Users.UserSettings ConvertToCoreModel()
        {
            // Items are added one at a time to the collections of the new core object rather than
            // assigning whole collections.
            var result = new DalsaTix.Core.Model.Users.UserSettings();
            var desktops = Desktops.ConvertToCoreModel();
            foreach (var item in desktops)
                result.Desktops.Add(item);

            var customWidgets = CustomWidgets.ConvertToCoreModel();
            foreach (var item in customWidgets)
                result.CustomWidgets.Add(item);

            var globalWidgets = GlobalWidgets.ConvertToCoreModel();
            foreach (var item in globalWidgets)
                result.GlobalWidgets.Add(item);   
        
            // MobileDeviceSettings is not created by the constructor, so it is converted only
            // when it has been set.
            if (MobileDeviceSettings != null)
                result.MobileDeviceSettings = MobileDeviceSettings.ConvertToCoreModel();


            return result;
        }

        /// <summary>
        /// converts from core model
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Users.UserSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each collection fills itself from the matching core collection; MobileDeviceSettings
            // is filled only when the core object has mobile settings, and created here when it
            // has not been set.
            CustomWidgets.ConvertFromCoreModel(coreModelObject.CustomWidgets);
            Desktops.ConvertFromCoreModel(coreModelObject.Desktops);
            GlobalWidgets.ConvertFromCoreModel(coreModelObject.GlobalWidgets);
            if (coreModelObject.MobileDeviceSettings != null)
            {
                if (MobileDeviceSettings == null)
                    MobileDeviceSettings = new MobileDeviceSettings();
                MobileDeviceSettings.ConvertFromCoreModel(coreModelObject.MobileDeviceSettings);
            }
        }

        #endregion
    }
}
