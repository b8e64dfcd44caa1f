/*
 * Builds a fixed-size dialog, centred on the screen and titled with the app name, that says the
 * app is disabled and offers one OK button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Communicator
{
    /// <summary>
    /// Tells the user that the app can't be launched because it is disabled.
    /// </summary>
    public class DisabledAppForm : Form
    {
        public DisabledAppForm(string appName)
        {
            Text = appName;
            ClientSize = new Size(420, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            var message = new Label
            {
                Text = $"The application '{appName}' is disabled and can't be launched.",
                Location = new Point(12, 12),
                Size = new Size(396, 60),
                TextAlign = ContentAlignment.MiddleCenter
            };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(172, 86), Size = new Size(76, 28) };
            Controls.Add(message);
            Controls.Add(ok);
            // AcceptButton lets Enter close the dialog. Because the button's DialogResult is OK,
            // ShowDialog returns OK when the user clicks it.
            AcceptButton = ok;
        }
    }
}
