/*
 * Base for zone recognizer settings initializers that host a WinForms control, plus a reflection
 * loader for such initializers. Init creates the control through the subclass hook and initializes
 * it with the zone profile and profile set, without a product name. It forwards the control's
 * Modified event to the caller's callback and returns the control, leaving the WPF outputs null.
 * LoadProfileControlInitializer loads the named assembly, resolves and instantiates the type,
 * casts it to a zone factory and returns that factory's initializer, wrapping each failing step in
 * an Exception with a localized message.
 */
using Galtarix.Memphis.Forms;
using Galtarix.Recognizer.Interfaces;
using Galtarix.Recognizer.Properties;
using Galtarix.Recognizer.WinFormsControls;
using System;
using System.Reflection;

namespace Galtarix.Recognizer.ControlInitializer
{
    public abstract class WinFormsZoneControlInitializer : IZoneControlInitializer
    {
        /// <summary>
        /// Called once for each Init call; the control it returns becomes the zone control output.
        /// </summary>
        protected abstract ZoneProfileSettingsControlBase CreateWinFormsControl();

        public void Init(IMpsZoneRecogProfile profile, IMpsRecogProfiles profiles, Action modifiedAction,
           out ZoneProfileSettingsControlBase zoneRecognizerControl, out IZoneRecogProfileView zoneRecognizerView, out IZoneRecogProfileViewModel zoneRecognizerViewModel)
        {
            var control = CreateWinFormsControl();
            control.Init(profile, profiles);
            control.Modified += (sender, e) => { modifiedAction(); };

            // Only the WinForms control output is filled on this path; both WPF outputs are null.
            zoneRecognizerView = null;
            zoneRecognizerViewModel = null;
            zoneRecognizerControl = control;
        }

        public static IZoneControlInitializer LoadProfileControlInitializer(string recognizerDialogDllName, string profileControlTypeName)
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(recognizerDialogDllName);
            }
            catch (Exception)
            {
                // This message carries no text from the caught exception, only the assembly name.
                throw new Exception(string.Format(RecogProfileSettings_lng.LoadFailed, recognizerDialogDllName));
            }

            Type type;
            try
            {
                // A type name that is not found yields null instead of throwing, so the failure
                // appears at CreateInstance and is reported as a create-instance failure.
                type = assembly.GetType(profileControlTypeName);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(RecogProfileSettings_lng.GetTypeFailed, profileControlTypeName) + ", " + ex.Message);
            }

            object instance;
            try
            {
                instance = Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(RecogProfileSettings_lng.CreateInstanceFailed, recognizerDialogDllName + ".dll: " + profileControlTypeName) + ", " + ex.Message);
            }

            IZoneControlInitializerFactory factory;
            try
            {
                // A type that does not implement the zone factory interface fails here with
                // InvalidCastException and is reported with the not-supported message.
                factory = (IZoneControlInitializerFactory)instance;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(Resources_DNT.ZoneRecognizerInterfaceNotSupported, recognizerDialogDllName + ".dll: " + profileControlTypeName) + ", " + ex.Message);
            }

            IZoneControlInitializer controlInitializer = factory.CreateControlInitializer();
            return controlInitializer;
        }
    }
}
