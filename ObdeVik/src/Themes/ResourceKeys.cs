/*
 * Each public const string here holds exactly its own field name, so other code can refer to a
 * resource key through a compiler-checked identifier instead of a bare literal. The constants are
 * in alphabetical order and fall into five groups by prefix: Advice, Label, Msg, Question and
 * Reason. Being const, each value is copied into every assembly that uses it when that assembly is
 * compiled, so a changed string reaches other assemblies only after they are rebuilt.
 */
namespace ObdeVik.Themes
{
    /// <summary>
    /// Keys of the label texts in Themes/Generic.xaml.
    /// </summary>
    public static class ResourceKeys
    {
        /// <summary>
        /// Several Advice keys share their suffix with a Msg key further down, such as
        /// AdviceMainSensorNoIndexSupport and MsgMainSensorNoIndexSupport, but each is a separate
        /// key and looks up only its own entry.
        /// </summary>
        public const string AdviceDecreaseMaxSpeedOnPage = "AdviceDecreaseMaxSpeedOnPage";
        public const string AdviceDoNotUseForCommutation = "AdviceDoNotUseForCommutation";
        /// <summary>
        /// The OnPage variant is a key distinct from AdviceDoNotUseForCommutation above; looking up
        /// one never returns the text of the other.
        /// </summary>
        public const string AdviceDoNotUseForCommutationOnPage = "AdviceDoNotUseForCommutationOnPage";
        public const string AdviceEnsureFreeRunning = "AdviceEnsureFreeRunning";
        public const string AdviceEnterSettingsManually = "AdviceEnterSettingsManually";
        public const string AdviceIdentificationOnlineAndConnected = "AdviceIdentificationOnlineAndConnected";
        public const string AdviceIncreaseDataRate = "AdviceIncreaseDataRate";
        public const string AdviceIncreaseDataRateOnPage = "AdviceIncreaseDataRateOnPage";
        public const string AdviceMainSensorNoIndexSupport = "AdviceMainSensorNoIndexSupport";
        public const string AdviceNoDigitalInputForTouchProbe = "AdviceNoDigitalInputForTouchProbe";
        /// <summary>
        /// Some Label names end in Key and some do not, and the suffix is part of the string as
        /// well, so this constant looks up "LabelActiveFilterKey", never "LabelActiveFilter".
        /// </summary>
        public const string LabelActiveFilterKey = "LabelActiveFilterKey";
        public const string LabelAllParametersKey = "LabelAllParametersKey";
        public const string LabelApplyTestSignal = "LabelApplyTestSignal";
        public const string LabelAutoTune = "LabelAutoTune";
        public const string LabelAxisControlKey = "LabelAxisControlKey";
        public const string LabelCommanderKey = "LabelCommanderKey";
        public const string LabelCommutationKey = "LabelCommutationKey";
        public const string LabelCurrentActual = "LabelCurrentActual";
        public const string LabelCurrentDemand = "LabelCurrentDemand";
        public const string LabelCurrentMode = "LabelCurrentMode";
        public const string LabelDataRecorderKey = "LabelDataRecorderKey";
        public const string LabelDesignCurrentControl = "LabelDesignCurrentControl";
        public const string LabelDesignPositionControl = "LabelDesignPositionControl";
        public const string LabelDeviceControlKey = "LabelDeviceControlKey";
        public const string LabelDiagnostics = "LabelDiagnostics";
        public const string LabelDigitalInputsKey = "LabelDigitalInputsKey";
        public const string LabelDigitalOutputsKey = "LabelDigitalOutputsKey";
        public const string LabelDisableKey = "LabelDisableKey";
        public const string LabelEnableKey = "LabelEnableKey";
        /// <summary>
        /// The four LabelFailed keys sit between LabelEnableKey and LabelHomingKey only because of
        /// alphabetical order; their place in the list has no other meaning.
        /// </summary>
        public const string LabelFailedDisablingDeviceKey = "LabelFailedDisablingDeviceKey";
        public const string LabelFailedEnablingDeviceKey = "LabelFailedEnablingDeviceKey";
        public const string LabelFailedMoveToPositionKey = "LabelFailedMoveToPositionKey";
        public const string LabelFailedMoveWithVelocityKey = "LabelFailedMoveWithVelocityKey";
        public const string LabelFailedQuickStopKey = "LabelFailedQuickStopKey";
        public const string LabelHomingKey = "LabelHomingKey";
        public const string LabelInputs = "LabelInputs";
        public const string LabelInputsOutputsKey = "LabelInputsOutputsKey";
        public const string LabelIntroductionKey = "LabelIntroductionKey";
        public const string LabelLimitsKey = "LabelLimitsKey";
        public const string LabelMotorKey = "LabelMotorKey";
        public const string LabelNoneKey = "LabelNoneKey";
        public const string LabelOutputs = "LabelOutputs";
        public const string LabelParametersKey = "LabelParametersKey";
        /// <summary>
        /// LabelPositionActual, LabelPositionDemand and LabelPositionError are three separate keys,
        /// just like the Current pair above, and none of them can stand in for another.
        /// </summary>
        public const string LabelPositionActual = "LabelPositionActual";
        public const string LabelPositionDemand = "LabelPositionDemand";
        public const string LabelPositionError = "LabelPositionError";
        public const string LabelPositionKey = "LabelPositionKey";
        public const string LabelPositionMode = "LabelPositionMode";
        public const string LabelPossibleSolutions = "LabelPossibleSolutions";
        public const string LabelQuickStopKey = "LabelQuickStopKey";
        public const string LabelRegulationKey = "LabelRegulationKey";
        public const string LabelSensorsKey = "LabelSensorsKey";
        public const string LabelSingleTargetKey = "LabelSingleTargetKey";
        public const string LabelStartupKey = "LabelStartupKey";
        public const string LabelStatusKey = "LabelStatusKey";
        public const string LabelStopTestSignal = "LabelStopTestSignal";
        public const string LabelStopTuning = "LabelStopTuning";
        public const string LabelSystemConfiguration = "LabelSystemConfiguration";
        public const string LabelTestExecution = "LabelTestExecution";
        public const string LabelTorqueKey = "LabelTorqueKey";
        public const string LabelTouchProbeKey = "LabelTouchProbeKey";
        public const string LabelTuningInProgress = "LabelTuningInProgress";
        public const string LabelTwoTargetSequenceKey = "LabelTwoTargetSequenceKey";
        public const string LabelUnitsKey = "LabelUnitsKey";
        public const string LabelVelocityKey = "LabelVelocityKey";
        public const string LabelVelocityMode = "LabelVelocityMode";
        /// <summary>
        /// The Msg group starts here; within it, as everywhere in the class, the string must match
        /// the resource name character for character, because a lookup compares the whole key.
        /// </summary>
        public const string MsgCommutationQualityReduced = "MsgCommutationQualityReduced";
        public const string MsgFailedWritingParameter = "MsgFailedWritingParameter";
        public const string MsgIdentificationFailed = "MsgIdentificationFailed";
        public const string MsgIdentificationNotSupported = "MsgIdentificationNotSupported";
        public const string MsgIdentificationUnknownError = "MsgIdentificationUnknownError";
        public const string MsgLowPositionRefreshRateCommutationQuality = "MsgLowPositionRefreshRateCommutationQuality";
        public const string MsgLowPositionRefreshRatePositionControlQuality = "MsgLowPositionRefreshRatePositionControlQuality";
        public const string MsgMainSensorNoIndexSupport = "MsgMainSensorNoIndexSupport";
        public const string MsgNoDigitalInputForTouchProbe = "MsgNoDigitalInputForTouchProbe";
        public const string MsgNoSensorWithIndex = "MsgNoSensorWithIndex";
        public const string MsgPositionControlQualityReduced = "MsgPositionControlQualityReduced";
        /// <summary>
        /// QuestionContinue is the only constant with the Question prefix.
        /// </summary>
        public const string QuestionContinue = "QuestionContinue";
        /// <summary>
        /// Renaming one of these fields without also changing its string, or the other way round,
        /// breaks the rule that value and name are equal; code that builds a key from a field name
        /// would then look up a different entry.
        /// </summary>
        public const string ReasonDeviceDescriptionNotProvided = "ReasonDeviceDescriptionNotProvided";
        public const string ReasonIdentificationNoReponse = "ReasonIdentificationNoReponse";
        public const string ReasonPageValidationFailed = "ReasonPageValidationFailed";
        public const string ReasonResetDigitalIOFunctionalitiyFailed = "ReasonResetDigitalIOFunctionalitiyFailed";
        /// <summary>
        /// The compiler only checks that a constant exists, not that a resource with that key is
        /// defined, so a missing entry shows up only when the lookup runs.
        /// </summary>
        public const string ReasonSystemMove = "ReasonSystemMove";
    }
}
