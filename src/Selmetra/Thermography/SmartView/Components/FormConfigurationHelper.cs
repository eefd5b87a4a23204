using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// This class is intended to encapsulate a number of common opreations
    /// related to re-positing & sizing a form. Basically it remembers &
    /// restores form position, & window state.
    /// </summary>
    public class FormConfigurationHelper
    {
        /// <summary>
        /// Creates a form configuration helper instance.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="formSettings">The form settings.</param>
        public FormConfigurationHelper(Form form, FormSettings formSettings)
            : this(form, formSettings, form.GetType().ToString())
        { }

        /// <summary>
        /// /// Creates a form configuration helper instance.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="formSettings">The form settings.</param>
        /// <param name="settingsKey">The settings key.</param>
        public FormConfigurationHelper(Form form, FormSettings formSettings, string settingsKey)
            : this(form, formSettings, settingsKey, true, true, true)
        { }

        /// <summary>
        /// /// Creates a form configuration helper instance.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="formSettings">The form settings.</param>
        /// <param name="settingsKey">The settings key.</param>
        /// <param name="configureSize">if set to <c>true</c> [configure size].</param>
        /// <param name="configureLocation">if set to <c>true</c> [configure location].</param>
        /// <param name="configureWindowState">if set to <c>true</c> [configure window state].</param>
        public FormConfigurationHelper(
            Form form, 
            FormSettings formSettings,
            string settingsKey,
            bool configureSize,
            bool configureLocation,
            bool configureWindowState)
        {
            // A null form makes the helper do nothing, and neither save nor apply will run.
            if (form != null)
            {
                this.form = form;
                this.formSettings = formSettings;
                // The settings key separates stored values per form; by default it is the form's
                // type name.
                this.formSettings.SettingsKey = settingsKey;
                this.configureSize = configureSize;
                this.configureLocation = configureLocation;
                this.configureWindowState = configureWindowState;

                // Settings are saved when the form closes and applied once right away.
                form.FormClosed += new FormClosedEventHandler(OnFormClosed);

                ApplyConfiguration();
            }
        }

        /// <summary>
        /// Reapplies the configuration.
        /// </summary>
        public void ReapplyConfiguration()
        {
            ApplyConfiguration();
        }

        protected FormSettings formSettings;
        protected Form form;
        private bool configureSize;
        private bool configureLocation;
        private bool configureWindowState;

        /// <summary>
        /// Applies the configuration.
        /// </summary>
        protected virtual void ApplyConfiguration()
        {
            if (form != null)
            {
                try
                {
                    // The window state is applied before location and size, so a maximized window
                    // still gets its normal bounds.
                    if (configureWindowState)
                        form.WindowState = formSettings.WindowState;

                    if (configureLocation)
                    {
                        form.StartPosition = FormStartPosition.Manual;
                        Point location = formSettings.Location;
                        bool pointOnAScreen = false;
                        foreach (Screen screen in Screen.AllScreens)
                        {
                            // The saved top-left corner must lie on some current screen, or the
                            // window could open where it cannot be seen, for example after a
                            // monitor is removed.
                            if (screen.Bounds.Contains(location))
                            {
                                pointOnAScreen = true;
                            }
                        }
                        if (!pointOnAScreen)
                        {
                            Rectangle f = Screen.PrimaryScreen.Bounds;
                            location = new Point(f.Width / 2, f.Height / 2);
                            // Falls back to horizontally centered and raised on the primary
                            // screen; for an 800×600 form on 1920×1080 this gives (560, 90), then
                            // clamps to the screen.
                            location.Offset(-form.Size.Width / 2, -form.Size.Height / 4 * 3);
                            if (location.X > f.Right)
                            {
                                location.X = f.Right - form.Width;
                            }
                            if (location.X < f.Left)
                            {
                                location.X = f.Left;
                            }
                            if (location.Y > f.Bottom)
                            {
                                location.Y = f.Bottom - form.Height;
                            }
                            if (location.Y < f.Top)
                            {
                                location.Y = f.Top;
                            }
                        }
                        form.Location = location;
                    }

                    if (configureSize)
                        form.Size = formSettings.Size;
                }
                catch (NullReferenceException)
                {
                }
            }
        }

        /// <summary>
        /// Called when [form closed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        protected void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            if (sender == form)
                SaveConfiguration();
        }

        /// <summary>
        /// Saves the configuration.
        /// </summary>
        protected virtual void SaveConfiguration()
        {
            if (this.form != null)
            {
                // Minimized is saved as Normal so the window never reopens minimized; for the
                // other states the restore bounds keep the normal size, not the full-screen one.
                formSettings.WindowState = form.WindowState;

                switch (form.WindowState)
                {
                    case FormWindowState.Normal:
                        formSettings.Location = form.Location;
                        formSettings.Size = form.Size;
                        break;
                    case FormWindowState.Minimized:
                        formSettings.WindowState = FormWindowState.Normal;
                        formSettings.Location = form.RestoreBounds.Location;
                        formSettings.Size = form.RestoreBounds.Size;
                        break;
                    case FormWindowState.Maximized:
                        formSettings.Location = form.RestoreBounds.Location;
                        formSettings.Size = form.RestoreBounds.Size;
                        break;
                    default:
                        break;
                }

                formSettings.Save();
            }
        }
    }
}
