using System.Linq;
using Host;
using ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes;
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
    }
}
