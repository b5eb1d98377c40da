namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages
{
    /// <summary>
    /// Bytes of the startup wizard pages' context help ids, in the order SetHelpId takes them: the
    /// wizards chapter (48), the startup wizard (1), the page, and the end byte (0). The other pages
    /// pass the same numbers directly, e.g. sensors 48, 1, 2, 0.
    /// </summary>
    public static class StartupWizardPageHelpID
    {
        public const byte Begin = 48;
        public const byte Basis = 1;
        public const byte Commutation = 3;
        public const byte End = 0;
    }
}
