namespace ObdeVik.Controls.Classes
{
    /// <summary>
    /// Parts of help ids (see UiElementViewModel.SetHelpId): the chapter in the top byte, the topic
    /// in the next.
    /// </summary>
    public static class HelpTopics
    {
        /// <summary>
        /// Chapter of the dashboard panels (32, as the other panels' help ids).
        /// </summary>
        public const byte FunctionalDiagram = 32;

        /// <summary>
        /// Topic of the parameter panel within the chapter.
        /// </summary>
        public const byte ParametersMain = 6;
    }
}
