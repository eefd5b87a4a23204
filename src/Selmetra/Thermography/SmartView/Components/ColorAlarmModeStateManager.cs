using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Provides a mechanism to validate the various combinations of color alarm
    /// settings based on the ColorAlarmRangeSelection value.
    /// </summary>
    public static class ColorAlarmModeStateManager
    {
        /// <summary>
        /// The class representing the state of the color alarm based on the value of the color alarm range selection.
        /// </summary>
        private class AlarmModeState
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="initAlarmMode">Color alarm range selection.</param>
            /// <param name="initColdEnabled">Cold limit is enabled.</param>
            /// <param name="initHotEnabled">Hot limit is enabled.</param>
            /// <param name="initInsideRange">Inside range.</param>
            public AlarmModeState(ColorAlarmRangeSelection initAlarmMode, bool initColdEnabled, bool initHotEnabled, bool initInsideRange)
            {
                // Instances are immutable after construction. Only the getters below expose the
                // values.
                alarmMode = initAlarmMode;
                coldLimitEnabled = initColdEnabled;
                hotLimitEnabled = initHotEnabled;
                insideRange = initInsideRange;
            }

            /// <summary>
            /// Private constructor.
            /// </summary>
            private AlarmModeState()
            {
            }

            /// <summary>
            /// Property for the color alarm range selection.
            /// </summary>
            public ColorAlarmRangeSelection AlarmRange
            {
                get { return alarmMode; }
            }

            /// <summary>
            /// Property for the cold limit enabled.
            /// </summary>
            public bool ColdLimitEnabled
            {
                get { return coldLimitEnabled; }
            }

            /// <summary>
            /// Property for the hot limit enabled.
            /// </summary>
            public bool HotLimitEnabled
            {
                get { return hotLimitEnabled; }
            }

            /// <summary>
            /// Property for the inside range.
            /// </summary>
            public bool InsideRange
            {
                get { return insideRange; }
            }

            private ColorAlarmRangeSelection alarmMode;
            private bool coldLimitEnabled;
            private bool hotLimitEnabled;
            private bool insideRange;
       }

        /// <summary>
        /// Constructor.
        /// </summary>
        static ColorAlarmModeStateManager()
        {
            // This table is the single source for both mapping directions. Each mode appears once,
            // so the per-mode getters find exactly one entry.
            validStates.Add(new AlarmModeState(ColorAlarmRangeSelection.ColorUpperFixed, true, true, true));
            validStates.Add(new AlarmModeState(ColorAlarmRangeSelection.ColorLowerFixed, true, true, false));
            // ColorAboveFixed and ColorBelowFixed carry the same flags. When GetAlarmMode searches
            // by flags, the one listed first is returned.
            validStates.Add(new AlarmModeState(ColorAlarmRangeSelection.ColorAboveFixed, true, false, false));
            validStates.Add(new AlarmModeState(ColorAlarmRangeSelection.NoColor, false, true, false));
            validStates.Add(new AlarmModeState(ColorAlarmRangeSelection.ColorBelowFixed, true, false, false));
        }

        /// <summary>
        /// Returns the ColorAlarmRangeSelection value based on the input values
        /// of cold limit enabled, hot limit enabled and inside range.
        /// </summary>
        /// <param name="coldEnabled">Cold limit enabled.</param>
        /// <param name="hotEnabled">Hot limit enabled.</param>
        /// <param name="insideRange">Inside range.</param>
        /// <returns>ColorAlarmRangeSelection value.</returns>
        public static ColorAlarmRangeSelection GetAlarmMode(bool coldEnabled, bool hotEnabled, bool insideRange)
        {
            // The first entry matching all three flags wins, so the order of the table decides the
            // result for duplicate combinations. Any combination absent from the table maps to
            // NoColor.
            foreach (AlarmModeState state in validStates)
            {
                if (state.ColdLimitEnabled == coldEnabled && state.HotLimitEnabled == hotEnabled &&
                    state.InsideRange == insideRange)
                {
                    return state.AlarmRange;
                }
            }
            
            // This should never really happen....
            return ColorAlarmRangeSelection.NoColor;
        }

        /// <summary>
        /// Returns the cold limit enabled value based on the color alarm range selection.
        /// </summary>
        /// <param name="alarmMode">Color alarm range selection.</param>
        /// <returns>Cold limit enabled.</returns>
        public static bool GetColdLimitEnabled(ColorAlarmRangeSelection alarmMode)
        {
            // A mode missing from the table yields false here, as it does in the hot-limit and
            // inside-range getters.
            foreach (AlarmModeState state in validStates)
            {
                if (state.AlarmRange == alarmMode)
                {
                    return state.ColdLimitEnabled;
                }
            }

            // This should never really happen....
            return false;
        }

        /// <summary>
        /// Returns the hot limit enabled value based on the color alarm range selection.
        /// </summary>
        /// <param name="alarmMode">Color alarm range selection.</param>
        /// <returns>Hot limit enabled.</returns>
        public static bool GetHotLimitEnabled(ColorAlarmRangeSelection alarmMode)
        {
            foreach (AlarmModeState state in validStates)
            {
                if (state.AlarmRange == alarmMode)
                {
                    return state.HotLimitEnabled;
                }
            }

            // This should never really happen....
            return false;
        }

        /// <summary>
        /// Returns the inside range value based on the color alarm range selection.
        /// </summary>
        /// <param name="alarmMode">Color alarm range selection.</param>
        /// <returns>Inside range.</returns>
        public static bool GetInsideRange(ColorAlarmRangeSelection alarmMode)
        {
            foreach (AlarmModeState state in validStates)
            {
                if (state.AlarmRange == alarmMode)
                {
                    return state.InsideRange;
                }
            }

            // This should never really happen....
            return false;
        }

        /// <summary>
        /// Static field initializers run before the static constructor body, so the list exists
        /// when the table is filled.
        /// </summary>
        private static System.Collections.Generic.List<AlarmModeState> validStates = new System.Collections.Generic.List<AlarmModeState>();
    }
}
