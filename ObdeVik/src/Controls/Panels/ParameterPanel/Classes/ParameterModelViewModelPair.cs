/*
 * Groups a parameter model, its entry-row model and its view model so they can be handled
 * together, and Read loads the model's data into the view model.
 */
using CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Interfaces;
using CommonNetLib.Controls.Parameters;

namespace ObdeVik.Controls.Panels.ParameterPanel.Classes
{
    public class ParameterModelViewModelPair
    {
        #region Properties

        public IParameterModel Model { get; set; }

        public ParameterEntryRowModel RowModel { get; set; }

        public ParameterViewModelBase ViewModel { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false when no view model is attached; otherwise returns whatever
        /// ViewModel.InitModelData reports.
        /// </summary>
        public bool Read()
        {
            bool retval = false;

            if (ViewModel != null)
            {
                retval = ViewModel.InitModelData();
            }

            return retval;
        }

        #endregion
    }
}
