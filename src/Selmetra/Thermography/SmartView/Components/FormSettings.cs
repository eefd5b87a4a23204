/*
 * Keeps a form's location, size and window state as user-scoped application settings, each stored
 * under a key of the same name. Each getter returns a fixed default in place of a missing value:
 * (100, 100) for Location, 800×600 for Size and Normal for WindowState. Values are only written to
 * storage when the caller calls Save on the instance.
 */
using System;
using System.Drawing;
using System.Configuration;
using System.Windows.Forms;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// This class is intended to store location & size settings for
    /// a generic Form object as well as window state.
    /// </summary>
    public class FormSettings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Creates a FormSettings class instance.
        /// </summary>
        public FormSettings()
        {
        }

        [UserScopedSetting]
        public Point Location
        {
            get
            {
                try
                {
                    // A NullReferenceException while reading is treated the same as a missing
                    // value and also returns (100, 100).
                    Object location = this["Location"];
                    if (location != null)
                        return ((Point)location);
                    return new Point(100, 100);
                }
                catch (NullReferenceException)
                {
                    return new Point(100, 100);
                }
            }
            set
            {
                this["Location"] = value;
            }
        }

        [UserScopedSetting]
        public Size Size
        {
            get
            {
                try
                {
                    Object size = this["Size"];
                    // Any exception while reading or unboxing the size, not only a null value,
                    // gives the 800×600 default.
                    if (size != null && !((Size)size).IsEmpty)
                        return ((Size)size);
                    // A missing or empty value falls back to 800×600.
                    return new Size(800, 600);
                }
                catch
                {
                    return new Size(800, 600);
                }
            }
            set
            {
                this["Size"] = value;
            }
        }

        [UserScopedSetting]
        public FormWindowState WindowState
        {
            get
            {
                Object windowState = this["WindowState"];
                if (windowState == null)
                {
                    // Reading a missing window state writes Normal into the setting, so the
                    // default is stored on the next Save even if nothing else changes.
                    this["WindowState"] = FormWindowState.Normal;
                    windowState = this["WindowState"];
                }
                return (FormWindowState)windowState;
            }
            set
            {
                this["WindowState"] = value;
            }
        }
    }
}
