/*
 * Declares, for the configuration form, a delegate type for methods that take one Boolean
 * wait-cursor flag and return nothing.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using Microsoft.Win32;
using NLog;
using System.ServiceProcess;
using System.Data.SqlClient;

namespace Agility.Configuration
{
    public partial class frmOnPremiseConfiguration : Form
    {
        #region Private Delegate Methods

        /// <summary>
        /// An instance can be passed to Control.Invoke, which runs the target on the thread that
        /// owns the form's window handle.
        /// </summary>
        private delegate void SetUseWaitCursorCallback(Boolean useWaitCursor);

        #endregion
    }
}
