/*
 * Code-behind for a WPF user control that loads its XAML layout and exposes a Modified event for
 * the zone recognition profile view interface.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galtarix.Memphis.AzureAI;
using Galtarix.Recognizer.Interfaces;


namespace Galtarix.ZR.AzureAI.View
{
    /// <summary>
    /// Interaction logic for ZoneProfileView.xaml
    /// </summary>
    public partial class ZoneProfileView : UserControl, IZoneRecogProfileView
    {
        #region Constructors
        public ZoneProfileView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region IRecogProfileView Members

        public event EventHandler Modified;

        protected virtual void OnModified()
        {
            // Modified is raised only when a handler is attached.
            if(Modified != null)
            {
                Modified(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
