using System;
using Galtarix.Memphis.Forms;
using Galtarix.Recognizer.WinFormsControls;

namespace Galtarix.Recognizer.Interfaces
{
    /// <summary>
    /// A recognizer's WPF view of its page profile settings.
    /// </summary>
    public interface IPageRecogProfileView
    {
    }

    /// <summary>
    /// A recognizer's WPF view of its zone profile settings.
    /// </summary>
    public interface IZoneRecogProfileView
    {
    }

    public interface IPageRecogProfileViewModel
    {
        event EventHandler Modified;

        void Init(IMpsPageRecogProfile profile, IMpsRecogProfiles profiles, string productName);

        int GetContextId();

        void Save();
    }

    public interface IZoneRecogProfileViewModel
    {
        event EventHandler Modified;

        void Init(IMpsZoneRecogProfile profile, IMpsRecogProfiles profiles);

        int GetContextId();

        void Save();
    }

    /// <summary>
    /// Makes the settings editor of a page profile: a Windows Forms control, or a WPF view with its view model.
    /// </summary>
    public interface IPageControlInitializer
    {
        void Init(IMpsPageRecogProfile profile, IMpsRecogProfiles profiles, Action modifiedAction, string productName,
            out PageProfileSettingsControlBase pageRecognizerControl, out IPageRecogProfileView pageRecognizerView, out IPageRecogProfileViewModel pageRecognizerViewModel);
    }

    public interface IZoneControlInitializer
    {
        void Init(IMpsZoneRecogProfile profile, IMpsRecogProfiles profiles, Action modifiedAction,
            out ZoneProfileSettingsControlBase zoneRecognizerControl, out IZoneRecogProfileView zoneRecognizerView, out IZoneRecogProfileViewModel zoneRecognizerViewModel);
    }

    /// <summary>
    /// The type a recognizer's dialog assembly exposes for its page settings editor.
    /// </summary>
    public interface IPageControlInitializerFactory
    {
        IPageControlInitializer CreateControlInitializer();
    }

    public interface IZoneControlInitializerFactory
    {
        IZoneControlInitializer CreateControlInitializer();
    }

    /// <summary>
    /// The page profile settings dialog as its commands see it.
    /// </summary>
    public interface IPageRecogProfileSettingsDialogService
    {
    }

    /// <summary>
    /// The zone profile settings dialog as its commands see it.
    /// </summary>
    public interface IZoneRecogProfileSettingsDialogService
    {
    }
}
