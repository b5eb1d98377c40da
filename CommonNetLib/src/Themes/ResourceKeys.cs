/*
 * Supplies the keys as compile-time constants so code and lookups share one spelling.
 */
namespace CommonNetLib.Themes
{
    /// <summary>
    /// Keys of the label texts in Themes/Generic.xaml, read through ResourceDictionaries.ResourceDictionary.
    /// </summary>
    public static class ResourceKeys
    {
        /// <summary>
        /// Each value equals its field name; the resource entries must use exactly these strings,
        /// since a mismatch makes the lookup fail to find the label.
        /// </summary>
        public const string LabelBackKey = "LabelBackKey";
        public const string LabelCancelKey = "LabelCancelKey";
        public const string LabelNextKey = "LabelNextKey";
        public const string LabelFinishKey = "LabelFinishKey";
        public const string LabelHelpKey = "LabelHelpKey";
        public const string LabelSteps = "LabelSteps";
        public const string LabelCanNotBeDisplayed = "LabelCanNotBeDisplayed";
        public const string LabelMsgDataSaved = "LabelMsgDataSaved";
        public const string LabelMsgErrorReadingParameter = "LabelMsgErrorReadingParameter";
        public const string LabelMsgUnableOpenFile = "LabelMsgUnableOpenFile";
    }
}
