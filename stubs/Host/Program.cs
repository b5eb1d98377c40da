// Stands for the native core's part of the start (host): creates the managed objects that
// Module1 creates, hands each its callback, initialises the controller and loads the topology and
// the parameter dictionaries, then reports the controller it started.
using System;
using System.Linq;
using CommonNetLib.HelpFramework;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DataRecorderManager;
using ObdeVik.ManagedProxy.DiagnosticsManager;
using ObdeVik.ManagedProxy.DownloadManager;
using ObdeVik.ManagedProxy.DtmAxis;
using ObdeVik.ManagedProxy.DtmController;
using ObdeVik.ManagedProxy.DtmPrivateParameterManager;
using ObdeVik.ManagedProxy.OptionsManager;
using ObdeVik.ManagedProxy.ParameterExportImport;
using ObdeVik.ManagedProxy.ParameterFilterManager;
using ObdeVik.ManagedProxy.ParameterViewConnectionManager;
using ObdeVik.ManagedProxy.RegulationTuningManager;
using ObdeVik.ManagedProxy.StatusManager;
using ObdeVik.ManagedProxy.TargetSequenceManager;
using ObdeVik.ManagedProxy.UserLevelManager;

namespace Host
{
    public static partial class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            var host = Start();
            var controller = host.Proxy;
            ushort hardware = 0, software = 0, application = 0, applicationVersion = 0;
            controller.GetVersion(ref hardware, ref software, ref application, ref applicationVersion);
            Console.WriteLine("Controller {0} at {1}", controller.Label, controller.ControllerPath);
            Console.WriteLine("Version: hardware 0x{0:X4}, software 0x{1:X4}, application {2} version 0x{3:X4}", hardware, software, application, applicationVersion);
            Console.WriteLine("Communication {0}, EtherCAT {1}", controller.CommunicationStatus, controller.EthercatStatus);
            foreach (var axis in controller.DtmAxes)
            {
                Console.WriteLine("Axis {0}: {1}, {2}, {3} parameters", axis.AxisId, axis.Label, axis.Cia402Status, axis.ParameterEntryItems.Count());
            }
            if (OperatingSystem.IsWindows())
            {
                ShowControllerView(controller);
            }
            return controller.DtmAxes.Any() ? 0 : 1;
        }

        /// <summary>
        /// Shows the controller view in a window (ControllerWindow.cs: WPF, Windows only).
        /// </summary>
        static partial void ShowControllerView(DtmControllerProxy controller);

        private static T Join<T>(T proxy, IInteropCallback callback) where T : IInteropCallbackInit
        {
            proxy.InitCallbackInterface(callback);
            return proxy;
        }

        /// <summary>
        /// The native core's part of the start: the controller proxy and its managers, the axes'
        /// proxies and theirs, each joined to its callback; then the topology and dictionaries.
        /// </summary>
        public static ControllerHost Start()
        {
            var host = new ControllerHost();
            var controller = host.Proxy = Join(new DtmControllerProxy(), host);
            controller.InitStatusManager(host.Status.Proxy = Join(new ControllerStatusManagerProxy(), host.Status));
            var options = host.Options.Proxy = Join(new OptionsProviderProxy(), host.Options);
            controller.InitOptionsProvider(options);
            controller.InitDtmPrivateParameterManager(host.PrivateParameters.Proxy = Join(new DtmPrivateParameterManagerProxy(), host.PrivateParameters));
            controller.InitHelpSinkProvider(Join(new HelpSinkProviderProxy(), host.Help));
            controller.InitParameterViewConnectionManager(Join(new ParameterViewConnectionManagerProxy(), host.Connections));
            var filterManager = host.FilterManager.Proxy = Join(new ParameterFilterManagerProxy(), host.FilterManager);
            controller.InitParameterFilterManager(filterManager);
            controller.InitParameterFilter(FilterHost.Create("Controller", host.Drive.Objects.Select(o => o.Name)));
            var userLevel = Join(new ControllerUserLevelManagerProxy(), host.UserLevel);
            host.UserLevel.ControllerProxies.Add(userLevel);
            controller.InitUserLevelManager(userLevel);
            controller.InitParameterExportImportManager(Join(new ParameterExportImportManagerProxy(), new ExportImportHost()));
            controller.InitDownloadManager(Join(new DownloadManagerProxy(), new DownloadHost()));
            foreach (var a in host.Axes)
            {
                var axis = a.Proxy = Join(new DtmAxisProxy(), a);
                axis.InitStatusManager(a.Status.Proxy = Join(new AxisStatusManagerProxy(), a.Status));
                var axisUserLevel = Join(new AxisUserLevelManagerProxy(), host.UserLevel);
                host.UserLevel.AxisProxies.Add(axisUserLevel);
                axis.InitUserLevelManager(axisUserLevel);
                axis.InitOptionsProvider(options);
                axis.InitParameterViewConnectionManager(Join(new ParameterViewConnectionManagerProxy(), a.Connections));
                axis.InitParameterFilterManager(filterManager);
                axis.InitParameterFilter(FilterHost.Create("All", a.Drive.Objects.Select(o => o.Name)));
                axis.InitStartupFilter(FilterHost.Create("Startup", a.Drive.Objects.Where(o => o.Group != "Control").Select(o => o.Name)));
                axis.InitTuningFilter(FilterHost.Create("Tuning", a.Drive.Objects.Where(o => o.Group == "Control").Select(o => o.Name)));
                axis.InitDataRecorderManager(a.Recorder.Proxy = Join(new DataRecorderManagerProxy(), a.Recorder));
                axis.InitRegulationTuningManager(a.Tuning.Proxy = Join(new RegulationTuningManagerProxy(), a.Tuning));
                axis.InitTargetSequenceManager(a.TargetSequence.Proxy = Join(new TargetSequenceManagerProxy(), a.TargetSequence));
                axis.InitDiagnosticsManager(a.Diagnostics.Proxy = Join(new DiagnosticsManagerProxy(), a.Diagnostics));
            }
            controller.LoadControllerTopology();
            controller.LoadParameterDictionary();
            return host;
        }
    }
}
