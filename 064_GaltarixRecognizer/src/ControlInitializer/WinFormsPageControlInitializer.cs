/*
 * Base for page recognizer settings initializers that host a WinForms control, plus a loader that
 * builds an initializer by reflection from a named assembly. Init creates the control through the
 * subclass hook, initializes it with the profile data and product name, and wires its Modified
 * event to the caller's callback. It hands the control back with the WPF view and view model
 * outputs set to null. LoadProfileControlInitializer loads the assembly, resolves and instantiates
 * the type, casts it to a page factory and asks that factory for the initializer, wrapping each
 * failing step in an Exception with a localized message.
 */
using Galtarix.Memphis.Forms;
using Galtarix.Recognizer.Interfaces;
using Galtarix.Recognizer.Properties;
using Galtarix.Recognizer.WinFormsControls;
using System;
using System.Reflection;

namespace Galtarix.Recognizer.ControlInitializer
{
    public abstract class WinFormsPageControlInitializer : IPageControlInitializer
    {
        /// <summary>
        /// Called once for each Init call; the control it returns becomes the page control output.
        /// </summary>
        protected abstract PageProfileSettingsControlBase CreateWinFormsControl();

        public void Init(IMpsPageRecogProfile profile, IMpsRecogProfiles profiles, Action modifiedAction, string productName,
            out PageProfileSettingsControlBase pageRecognizerControl, out IPageRecogProfileView pageRecognizerView, out IPageRecogProfileViewModel pageRecognizerViewModel)
        {
            var control = CreateWinFormsControl();
            control.Init(profile, profiles, productName);
            control.Modified += (sender, e) => { modifiedAction(); };

            // Only the WinForms control output is filled on this path; both WPF outputs are null.
            pageRecognizerView = null;
            pageRecognizerViewModel = null;
            pageRecognizerControl = control;
        }

        public static IPageControlInitializer LoadProfileControlInitializer(string recognizerDialogDllName, string profileControlTypeName)
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(recognizerDialogDllName);
            }
            catch (Exception)
            {
                // Unlike the later steps, this message carries no text from the caught exception,
                // only the assembly name.
                throw new Exception(string.Format(RecogProfileSettings_lng.LoadFailed, recognizerDialogDllName));
            }

            Type type;
            try
            {
                // GetType returns null instead of throwing when the name is not found, so a
                // missing type surfaces at CreateInstance and is reported as a create-instance
                // failure.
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

            IPageControlInitializerFactory factory;
            try
            {
                // A type that does not implement the page factory interface fails this cast with
                // InvalidCastException and is reported with the not-supported message.
                factory = (IPageControlInitializerFactory)instance;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(Resources_DNT.PageRecognizerInterfaceNotSupported, recognizerDialogDllName + ".dll: " + profileControlTypeName) + ", " + ex.Message);
            }

            IPageControlInitializer controlInitializer = factory.CreateControlInitializer();
            return controlInitializer;
        }
    }
}
