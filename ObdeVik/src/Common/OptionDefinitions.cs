namespace ObdeVik.Common
{
    /// <summary>
    /// These names are keys for stored options. Renaming a value breaks reading any setting already
    /// saved under the old name, while renaming a constant does not.
    /// </summary>
    public class OptionDefinitions
    {
        /// <summary>
        /// Group Dashboards
        /// </summary>
        public const string GroupDashboards = "Dashboards";

        /// <summary>
        /// Group DataRecorder
        /// </summary>
        public const string GroupDataRecorder = "DataRecorder";

        /// <summary>
        /// Default panel
        /// </summary>
        public const string NameDefaultPanel = "DefaultPanel";

        /// <summary>
        /// Open controller in maximized mode
        /// </summary>
        public const string NameOpenControllerMaximized = "OpenControllerMaximized";

        /// <summary>
        /// Show commander level
        /// </summary>
        public const string NameShowCommanderLevel = "ShowCommanderPanel";

        /// <summary>
        /// Show recorder panel
        /// </summary>
        public const string NameShowRecorderPanel = "ShowRecorderPanel";

        /// <summary>
        /// Show Inputs/Outputs
        /// </summary>
        public const string NameShowInputsOutputsPanel = "ShowInputsOutputsPanel";

        /// <summary>
        /// Show parameter panel
        /// </summary>
        public const string NameShowparameterPanel = "ShowParameterPanel";

        /// <summary>
        /// Open axis panel in maximized mode
        /// </summary>
        public const string NameOpenAxisMaximized = "OpenAxisMaximized";

        /// <summary>
        /// Auto start tuning after startup
        /// </summary>
        public const string NameAutoStartTuningAfterStartup = "AutoStartTuningAfterStartup";

        /// <summary>
        /// Configuration option UseSampleAndHold
        /// </summary>
        public const string NameUseSampleAndHold = "UseSampleAndHold";
    }
}
