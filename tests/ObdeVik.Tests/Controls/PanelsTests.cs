using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CommonNetLib.Controls.Parameters;
using Host;
using ObdeVik.Controls.Classes.UiElement;
using ObdeVik.Controls.Panels.ParameterPanel.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmAxis.Definitions;
using Xunit;

namespace ObdeVik.Tests
{
    /// <summary>
    /// The panels' view models over the proxies joined to the stand-in host: the overview's axis
    /// buttons and stop-all, the parameter list's connection and write. Not loadable without WPF:
    /// the panel container (navigation history) makes a ResourceDictionary, the editable IO panel
    /// holds a Dispatcher, and the editors' InitModelData (the list's read, the IO rows' refresh
    /// after a functionality reset) reads the theme's ResourceDictionary.
    /// </summary>
    public class PanelsTests
    {
        private static object Get(object o, string name) { return o.GetType().GetProperty(name).GetValue(o); }

        private static Cia402DeviceState State(DtmAxisProxy axis)
        {
            var state = Cia402DeviceState.Unknown;
            Assert.True(axis.GetDeviceState(ref state));
            return state;
        }

        /// <summary>The overview panel is internal: made and shown by reflection.</summary>
        private static object ShowOverview(ObdeVik.ManagedProxy.DtmController.DtmControllerProxy controller)
        {
            var type = typeof(UiElementViewModel).Assembly.GetType("ObdeVik.Controls.Panels.OverviewPanel.OverviewPanelViewModel");
            var overview = Activator.CreateInstance(type, null, null, 1, "Overview");
            type.GetProperty("DtmController").SetValue(overview, controller);
            Assert.True(((UiElementViewModel)overview).Show());
            return overview;
        }

        [Fact]
        public void OverviewAxisButtonsEnableAndDisableAndStopAllStopsEnabledAxesOnly()
        {
            var controller = Program.Start().Proxy;
            var axes = controller.DtmAxes.ToList();
            var overview = ShowOverview(controller);
            var items = ((IEnumerable)Get(overview, "AxisList")).Cast<object>().ToList();

            Assert.Equal(axes.Select(a => a.Label), items.Select(i => (string)Get(i, "AxisLabel")));
            Assert.False((bool)Get(overview, "IsStopAllButtonActive"));
            ((ICommand)Get(items[0], "ButtonClickedCommand")).Execute(null);
            Assert.Equal(Cia402DeviceState.Enabled, State(axes[0]));
            Assert.True((bool)Get(overview, "IsStopAllButtonActive"));

            ((ICommand)Get(overview, "ButtonStopClickedCommand")).Execute(null);
            Assert.Equal(Cia402DeviceState.Stopped, State(axes[0]));
            Assert.Equal(Cia402DeviceState.Disabled, State(axes[1]));
            Assert.True(axes[1].SetDeviceState(Cia402DeviceState.Enabled));
            ((ICommand)Get(items[1], "ButtonClickedCommand")).Execute(null);
            Assert.Equal(Cia402DeviceState.Disabled, State(axes[1]));
        }

        [Fact]
        public void ParameterListConnectsTheFilterWritesAndDisconnects()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            List<ParameterFilterProxy> filters;
            Assert.True(axis.GetParameterFilters(out filters));
            var motion = filters.Single(f => f.Name == "Motion");
            var list = new ParameterListViewModel(axis, motion);

            list.Load();
            Assert.Equal(motion.ParameterUniqueIds.OrderBy(i => i), list.ParameterViewModels.Select(v => v.Model.UniqueId).OrderBy(i => i));
            var velocity = (ParameterEditViewModel)list.ParameterViewModels.Single(v => v.Model.Index == 0x6081);
            velocity.StringValue = "1500";
            velocity.LostFocusCommand.Execute(null);
            Assert.Equal(1500, ControllerTests.Read(axis, 0x6081, 0));

            list.Close();
            Assert.Empty(list.ParameterViewModels);
        }
    }
}
