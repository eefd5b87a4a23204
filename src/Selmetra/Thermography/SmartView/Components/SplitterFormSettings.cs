using System.Configuration;
using System.Windows.Forms;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// The SplitterFormSettings class is intended to remember spliter
    /// settings for form.
    /// </summary>
    public class SplitterFormSettings : FormSettings
    {
        /// <summary>
        /// Creates a SplitterFormSettings class instance.
        /// </summary>
        public SplitterFormSettings()
            : base()
        {
        }

        /// <summary>
        /// The splitter distance is stored in this setting.
        /// </summary>
        [UserScopedSetting]
        public int SplitterDistance
        {
            get
            {
                // With no stored value the unboxing cast throws, so a reader needs a saved value
                // or a default.
                return ((int)this["SplitterDistance"]);
            }
            set
            {
                this["SplitterDistance"] = value;
            }
        }
    }
}
