using System;
using System.Windows.Forms;
using Galtarix.Memphis.Forms;

namespace Galtarix.Recognizer.WinFormsControls
{
    /// <summary>
    /// Base of a recognizer's Windows Forms editor of page profile settings.
    /// </summary>
    public abstract class PageProfileSettingsControlBase : UserControl
    {
        public event EventHandler Modified;

        public abstract void Init(IMpsPageRecogProfile profile, IMpsRecogProfiles profiles, string productName);

        protected virtual void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Base of a recognizer's Windows Forms editor of zone profile settings.
    /// </summary>
    public abstract class ZoneProfileSettingsControlBase : UserControl
    {
        public event EventHandler Modified;

        public abstract void Init(IMpsZoneRecogProfile profile, IMpsRecogProfiles profiles);

        protected virtual void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }
    }
}
