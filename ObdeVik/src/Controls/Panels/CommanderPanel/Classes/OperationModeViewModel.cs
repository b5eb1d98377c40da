/*
 * Holds one operation mode entry: a Cia402OperationMode value, a display label and an index. Each
 * setter stores the new value and then calls OnPropertyChanged with the property's name. There is
 * no equality check, so assigning an unchanged value still raises the notification.
 */
using CommonNetLib.MvvmFramework.Models;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;

namespace ObdeVik.Controls.Panels.CommanderPanel.Classes
{
    internal class OperationModeViewModel : ModelBase
    {
        private string _label;
        private Cia402OperationMode _cia402OperationMode;
        /// <summary>
        /// Index is stored as given, with no range check against any list.
        /// </summary>
        private int _index;
        public Cia402OperationMode Mode
        {
            get
            {
                return _cia402OperationMode;
            }
            set
            {
                _cia402OperationMode = value;
                OnPropertyChanged("Mode");
            }
        }
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
                OnPropertyChanged("Label");
            }
        }
        public int Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }
    }
}
