/*
 * Extends the form position helper so that it also restores and saves the splitter distance of one
 * SplitContainer placed directly on the form. Each override first runs the base step for window
 * state, location and size, and then handles the splitter. The base constructor calls
 * ApplyConfiguration, so the splitter is restored as soon as the helper is constructed and is
 * saved when the form closes.
 */
using System;
using System.Windows.Forms;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// This class inherits from form configuration helper
    /// It is specifically for forms that contain spliter controls
    /// and it handles remembering their positions.
    /// </summary>
    public class SplitterFormConfigurationHelper : FormConfigurationHelper
    {
        /// <summary>
        /// Creates a splitter form configuration helper instance.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="formSettings">The form settings.</param>
        public SplitterFormConfigurationHelper(Form form, SplitterFormSettings formSettings)
            : base(form, formSettings)
        {
        }

        protected override void ApplyConfiguration()
        {
            base.ApplyConfiguration();

            if (this.form != null)
            {
                // The constructor only accepts SplitterFormSettings, so this cast matches what the
                // base class holds.
                SplitterFormSettings localSettings =
                    formSettings as SplitterFormSettings;
                SplitContainer splitContainer =
                    GetSingleSplitContainer();
                if (splitContainer != null)
                {
                    // Before any distance has been saved, the setting is null and unboxing it to
                    // int throws NullReferenceException; this leaves the designer's splitter
                    // position in place.
                    try
                    {
                        splitContainer.SplitterDistance =
                            localSettings.SplitterDistance;
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
            }
        }

        protected override void SaveConfiguration()
        {
            base.SaveConfiguration();

            if (this.form != null)
            {
                SplitterFormSettings localSettings =
                    formSettings as SplitterFormSettings;
                SplitContainer splitContainer =
                    GetSingleSplitContainer();
                if (splitContainer != null)
                {
                    localSettings.SplitterDistance =
                        splitContainer.SplitterDistance;
                    // The base step has already saved the other values, and this second Save
                    // stores the splitter distance.
                    localSettings.Save();
                }
            }
        }

        /// <summary>
        /// Looks only at the form's top-level controls; it returns a container only when exactly
        /// one SplitContainer is found, and null for none or for two or more, so such forms keep no
        /// splitter setting.
        /// </summary>
        private SplitContainer GetSingleSplitContainer()
        {
            SplitContainer splitContainer = null;
            foreach (Control control in this.form.Controls)
            {
                if (control is SplitContainer)
                {
                    if (splitContainer != null)
                    {
                        splitContainer = null;
                        break;
                    }
                    splitContainer = control as SplitContainer;
                }
            }
            return splitContainer;
        }
    }
}
