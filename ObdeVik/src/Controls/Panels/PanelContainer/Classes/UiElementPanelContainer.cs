/*
 * Describes one panel container slot. It holds the slot's grid column and row, together with the
 * container's type, view and view model, and the user controls placed in it.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ObdeVik.Controls.Panels.PanelContainer.Classes
{
    public class UiElementPanelContainer
    {
        private ObservableCollection<UserControl> _panelContainerContent;
        public UiElementPanelContainer()
        {

        }

        /// <summary>
        /// Column and Row can be set only here. The parameterless constructor leaves both at 0.
        /// </summary>
        public UiElementPanelContainer(int column, int row)
        {
            Column = column;
            Row = row;
        }

        public PanelContainerType PanelContainerType
        {
            get;
            set;
        }
        public PanelContainerView PanelContainerView
        {
            get;
            set;
        }
        public PanelContainerViewModel PanelContainerViewModel
        {
            get;
            set;
        }


        public ObservableCollection<UserControl> PanelContainerUiElements
        {
            // The collection is created on first read. Setting it to null makes the next read
            // create a new empty collection.
            get { return _panelContainerContent ?? (_panelContainerContent = new ObservableCollection<UserControl>()); }
            set { _panelContainerContent = value;}
        }



       

        public int Column { get; private set; }

        public int Row { get; private set; }

    }


}
