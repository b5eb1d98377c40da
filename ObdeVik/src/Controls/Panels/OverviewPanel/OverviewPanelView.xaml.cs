/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ObdeVik.Controls.Panels.OverviewPanel
{
	public partial class OverviewPanelView : UserControl
	{
		public OverviewPanelView()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
