using System.ComponentModel;

namespace CommonNetLib.MvvmFramework.ViewModels
{
    /// <summary>
    /// Base of the view models: property change notification and the help id which the view binds
    /// to HelpRequestHandler.HelpId.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        private const uint ObjectHelpIdStart = 0x10000000;

        private uint _helpId;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Help id of the view; 0 means no help is assigned.
        /// </summary>
        public uint HelpId
        {
            get { return _helpId; }
            set
            {
                _helpId = value;
                OnPropertyChanged("HelpId");
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Sets the help id of a dictionary object, coded as HelpRequestHandler.SetObjectHelpId does:
        /// index 5 with sub index 2 gives 0x10000502. An index of 0 leaves the id untouched.
        /// </summary>
        public void SetObjectHelpId(ushort index, byte subIndex = 0)
        {
            if (index > 0)
            {
                HelpId = ObjectHelpIdStart + ((uint)index << 8) + subIndex;
            }
        }
    }
}
