/*
 * Builds a fixed 400 by 150 white borderless window, centred on screen, showing only the product
 * name in large bold type.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The borderless window that names the product while a setup program starts.
    /// </summary>
    public class SplashScreen : Form
    {
        public SplashScreen()
        {
            var lblProduct = new Label
            {
                Text = "Galtarix TaldeRo",
                Font = new Font(FontFamily.GenericSansSerif, 18F, FontStyle.Bold),
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            Controls.Add(lblProduct);
            ClientSize = new Size(400, 150);
            // With no border the window has no title bar or close button, so only code can close
            // it.
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.White;
        }
    }
}
