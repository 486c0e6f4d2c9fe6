using Galtarix.Recognizer.Interfaces;
using System;
using System.Windows.Controls;

namespace Galtarix.PR.AzureAI.View
{
    /// <summary>
    /// Derived plugin page profile view
    /// </summary>
    public partial class PageProfileView : UserControl, IPageRecogProfileView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PageProfileView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Notifies parent that pp data has been modified
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// Notify parent that pp has been modified
        /// </summary>
        protected virtual void OnModified()
        {
            // The ?. call makes raising Modified a no-op while no handler is attached, so the view
            // never throws before the host subscribes.
            Modified?.Invoke(this, EventArgs.Empty);
        }
    }
}
