using System.Windows;
using System.Windows.Controls;
using CommonNetLib.Common;
using ObdeVik.Controls.Dashboards.Classes;
using ObdeVik.Controls.Panels.PanelContainer;
using ObdeVik.Controls.Panels.PanelContainer.Interfaces;

namespace ObdeVik.Controls.Dashboards.ControllerDashboard
{
	/// <summary>
	/// Interaction logic for ControllerDashboardHeaderView.xaml
	/// </summary>
	public partial class ControllerDashboardHeaderView : UserControl
	{
		#region Constructors

		public ControllerDashboardHeaderView()
		{
			InitializeComponent();

			// Clone existing NetCable path in Xaml to assure dashboard and dyncomm align
			if (NetCableLinePanel.Children.Count > 0)
			{
				UIElement path = NetCableLinePanel.Children[0];
				// Only the first child is cloned, 60 times, so the line holds 61 segments; if the
				// XAML panel has no child, nothing is added.
				for (int i = 0; i < 60; i++)
				{
					UIElement clone = DashboardHelper.CloneElement(path);
					NetCableLinePanel.Children.Add(clone);
				}
			}
		}

		#endregion Constructors
	}
}
