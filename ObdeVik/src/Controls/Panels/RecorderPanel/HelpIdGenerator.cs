namespace ObdeVik.Controls.Panels.RecorderPanel
{
    /// <summary>
    /// Parts of the recorder panel's help id (see UiElementViewModel.SetHelpId).
    /// </summary>
    public static class HelpIdGenerator
    {
        /// <summary>
        /// Chapters of the help.
        /// </summary>
        public static class HelpIdChapter
        {
            /// <summary>
            /// Chapter of the axis panels (32, as the other axis panels' help ids).
            /// </summary>
            public const byte WorkingWithAxes = 32;
        }

        /// <summary>
        /// Topics within a chapter.
        /// </summary>
        public static class HelpIdTopic
        {
            /// <summary>
            /// Topic of the recorder panel, one the other axis panels (5, 6, 7, 10, 14) leave free.
            /// </summary>
            public const byte RecorderPanel = 8;
        }
    }
}
