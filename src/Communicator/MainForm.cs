/*
 * Shows a borderless, centred splash window: a zoomed image fills the form, with a label and a
 * 0–100 progress bar docked at the bottom. The caller shows the form through
 * LoadSplashScreenFromUrl and then drives it with ChangeProgressbarText and UpdateProgress, which
 * both rebuild the label as the text plus the percent. A static handler logs UI-thread exceptions
 * and forwards them to the Statistics object given to the latest form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common.StatisticsMessaging;
using log4net;

namespace Communicator
{
    /// <summary>
    /// The splash screen: the game's splash image with the launch progress under it.
    /// </summary>
    public class MainForm : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// This is static so the static UIThreadException handler can reach it. Each new form
        /// replaces it.
        /// </summary>
        private static Statistics uiStatistics;
        private readonly PictureBox splash = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Black };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 18, Minimum = 0, Maximum = 100 };
        private readonly Label progressLabel = new Label { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.White, BackColor = Color.Black };
        private string progressText = "Starting";

        public MainForm(Statistics statistics)
        {
            uiStatistics = statistics;
            Text = "Loading";
            ClientSize = new Size(640, 402);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = true;
            Controls.Add(splash);
            Controls.Add(progressLabel);
            // Docked controls are laid out in reverse order of adding. The bar ends up lowest, the
            // label sits above it, and the image fills the rest.
            Controls.Add(progressBar);
            progressLabel.Text = progressText;
        }

        public string AppId { get; set; }

        public static void UIThreadException(object sender, ThreadExceptionEventArgs e)
        {
            log.Error("Unhandled exception in the UI thread.", e.Exception);
            uiStatistics?.SendException(e.Exception);
        }

        /// <summary>
        /// Shows the form with the image at imageUrl (http or file); without one the form shows only the progress.
        /// </summary>
        public void LoadSplashScreenFromUrl(string imageUrl)
        {
            if (!string.IsNullOrEmpty(imageUrl))
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        // A failed download or unreadable image data only logs a warning and
                        // leaves the picture empty; the form is still shown.
                        splash.Image = Image.FromStream(new MemoryStream(client.DownloadData(imageUrl)));
                    }
                }
                catch (Exception e)
                {
                    log.Warn($"Can't load the splash image of '{AppId}' from '{imageUrl}'.", e);
                }
            }

            Show();
        }

        public void ChangeProgressbarText(string text)
        {
            progressText = text;
            progressLabel.Text = $"{progressText}... {progressBar.Value}%";
        }

        public void UpdateProgress(int progress)
        {
            // The value is clamped to the bar's range, because a Value outside Minimum..Maximum
            // throws. For example, 130 shows 100% and -5 shows 0%.
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, progress));
            progressLabel.Text = $"{progressText}... {progressBar.Value}%";
        }
    }
}
