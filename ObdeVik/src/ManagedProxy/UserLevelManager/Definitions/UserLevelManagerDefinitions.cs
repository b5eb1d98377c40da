namespace ObdeVik.ManagedProxy.UserLevelManager.Definitions
{
    /// <summary>
    /// The only definitions relevant for Elvetra definitions.
    /// </summary>
    /// <since>1.0.12.0</since>
    public class UserLevelManagerDefinitions
    {
        #region Constants

        /// <summary>
        /// The function data ID string of Level 3 controller dashboard parameter panel.
        /// </summary>
        public static string FunctionDataControllerDashboardParameterPanel = "controllerDashboard/panelContainerList/parameterPanelContainer";

        /// <summary>
        /// The function data ID string of Level 3 axis dashboard parameter panel.
        /// </summary>
        public static string FunctionDataAxisDashboardParameterPanel = "axisDashboard/panelContainerList/parameterPanelContainer";

        #endregion
    }
}
