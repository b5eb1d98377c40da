using System.Collections.Generic;
using System.Linq;
using Host;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.ControllerView;
using ObdeVik.Controls.ControllerView.Classes;
using ObdeVik.ManagedProxy.DtmAxis;
using Xunit;

namespace ObdeVik.Tests.Controls
{
    /// <summary>
    /// Navigation between the axes of the controller view through its header, over the controller
    /// started by the stand-in host. (ControllerViewModel itself holds WPF types and does not load
    /// here; it takes the header's selected axis as its current axis.)
    /// </summary>
    public class ControllerViewTests
    {
        private static ControllerHeaderViewModel Header(List<DtmAxisProxy> selected)
        {
            var header = new ControllerHeaderViewModel(null);
            header.SelectedAxisChanged += (sender, e) => selected.Add(e.AxisProxy);
            header.InitDtmController(Program.Start().Proxy);
            Assert.True(header.Initialize(UiElementInitializeMode.Minimized));
            return header;
        }

        [Fact]
        public void HeaderNavigatesRightAndLeftBetweenTheAxesAndWrapsAround()
        {
            var selected = new List<DtmAxisProxy>();
            var header = Header(selected);

            Assert.True(header.NavigationLeft && header.NavigationRight);
            header.NavigateRightCommand.Execute(null);
            header.NavigateRightCommand.Execute(null);
            header.NavigateLeftCommand.Execute(null);

            Assert.Equal(new ushort[] { 2, 1, 2 }, selected.Select(a => a.AxisId));
            Assert.Equal("Axis 2", header.CurrentAxisLabel);
        }

        [Fact]
        public void FunctionIdSelectsTheAxisItNumbersAndAnUnknownAxisNone()
        {
            var selected = new List<DtmAxisProxy>();
            var header = Header(selected);
            var functions = new ControllerViewFunctions(0x01010120);

            header.NavigateToAxis(functions.AxisNumber);
            header.NavigateToAxis(7);

            Assert.Equal(ControllerViewFunctions.AxisDashboardFunction.Panels, functions.AxisDashboard);
            Assert.Equal(new ushort[] { 2 }, selected.Select(a => a.AxisId));
            Assert.Same(selected[0], header.GetCurrentAxis());
        }
    }
}
