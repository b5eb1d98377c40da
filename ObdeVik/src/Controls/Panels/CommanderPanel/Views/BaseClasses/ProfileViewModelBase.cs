using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.ManagedProxy.DtmAxis;

namespace ObdeVik.Controls.Panels.CommanderPanel.Views.BaseClasses
{
    /// <summary>
    /// Viewmodelbase for profile viewmodels
    /// </summary>
    internal class ProfileViewModelBase : UiElementViewModel
    {
        /// <summary>
        /// Set by the owner before Initialize runs; derived view models read the target sequence
        /// manager and the drive dictionary from it.
        /// </summary>
        private DtmAxisProxy _dtmAxis;

        /// <summary>
        /// DTM axis proxy
        /// </summary>
        public DtmAxisProxy DtmAxisProxy
        {
            get { return _dtmAxis; }
            set
            {
                _dtmAxis = value;
                // Raised on every set, even when the same proxy is assigned again.
                OnPropertyChanged("DtmAxisProxy");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent ViewModel</param>
        /// <param name="uniqueId">Unique Id</param>
        /// <param name="priority">Priority</param>
        public ProfileViewModelBase(UiElementViewModel parent, string uniqueId, int priority)
            : base(parent, uniqueId, priority)
        {
        }
    }
}
