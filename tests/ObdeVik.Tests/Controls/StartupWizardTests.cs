using System.Collections.Generic;
using System.Linq;
using Host;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using Xunit;

namespace ObdeVik.Tests.Controls
{
    /// <summary>
    /// The startup wizard's parts that run without WPF, on the startup dictionary of the stand-in
    /// host's first axis. Prepare and Finish run under a wait cursor (PresentationCore), the pages
    /// read their labels from the WPF resource dictionary and the parameter editors' change handler
    /// touches WPF, so those are not loadable here.
    /// </summary>
    public class StartupWizardTests
    {
        /// <summary>
        /// The motor page enables Finish only while the torque constant is in range (non-zero);
        /// an integer torque constant must count from the first show on.
        /// </summary>
        [Fact]
        public void MotorPageFinishGateOpensForTheDrivesTorqueConstant()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            var dictionary = axis.CreateParameterDictionary();
            Assert.True(dictionary.SetParameterFilter(axis.StartupFilter, true));
            var torqueConstant = dictionary.SearchParameter(0x3001, 5);
            var viewModel = new TorqueConstantViewModel();

            Assert.True(viewModel.InitModel(torqueConstant) && viewModel.InitModelData());
            Assert.True(viewModel.IsInRange);
        }

        /// <summary>
        /// The regulation page offers a sensor as main sensor once its connector has a function
        /// (sensor 1 on X4 as well), and choosing its text writes its index to the control structure.
        /// </summary>
        [Fact]
        public void RegulationPageMainSensorChoiceWritesTheSensorIndex()
        {
            var axis = Program.Start().Proxy.DtmAxes.First();
            var dictionary = axis.CreateParameterDictionary();
            Assert.True(dictionary.SetParameterFilter(axis.StartupFilter, true));
            var connectors = axis.CreateConnectors();
            Assert.True(connectors.ConnectParameterDictionary(dictionary));
            ParameterStructVariableProxy mainSensor = dictionary.SearchParameter(0x3000, 2).GetStructVariable("SControlStructureBits_MainSensor");
            var model = new PositionControlMainSensorModel(connectors, mainSensor);
            Assert.True(connectors.ConnectorItems.First(c => c.Index == 2).FunctionalitySelectionParameter.SetValue(1L));
            var texts = new List<string>();
            long index = 0;
            string unit = "";

            Assert.True(model.GetEnumRange(ref texts));
            Assert.Contains("X5 Incremental encoder", texts);
            Assert.Contains("X4 Incremental encoder", texts);
            Assert.True(model.SetValue("X5 Incremental encoder"));
            Assert.True(mainSensor.GetValue(ref index, ref unit));
            Assert.Equal(2, index);
            Assert.True(model.SetValue("X4 Incremental encoder"));
            Assert.True(mainSensor.GetValue(ref index, ref unit));
            Assert.Equal(1, index);
        }
    }
}
