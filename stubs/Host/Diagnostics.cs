// Stands for the native core's diagnostics manager (host): a test set of units and tests that
// check the drive's configuration and state, the failures found and their reactions, and the
// system configuration (motor and sensors) of the drive.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure;
using ObdeVik.ManagedProxy.DiagnosticsManager.Failure.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Set;
using ObdeVik.ManagedProxy.DiagnosticsManager.Set.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration;
using ObdeVik.ManagedProxy.DiagnosticsManager.SystemConfiguration.Interfaces;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test;
using ObdeVik.ManagedProxy.DiagnosticsManager.Test.Interfaces;

namespace Host
{
    /// <summary>
    /// The test set of an axis: units of tests, each test a check of the drive that passes or
    /// gives the reason of its failure; a run sets each enabled test passed or failed and the set
    /// finished or failed, and lists a failure with its reactions for each failed test.
    /// </summary>
    public class DiagnosticsHost : IDiagnosticsManagerProxyCallback, IInteropCallback
    {
        #region Test set
        /// <summary>A test or a unit (a unit has tests and no check).</summary>
        public class TestHost : IDiagnosticsTestProxyCallback, IDiagnosticsSetProxyCallback, IInteropCallback
        {
            public string Name;
            public int State;
            public Func<string> Check;
            public string Failure;
            public List<TestHost> Tests = new List<TestHost>();

            public string GetName() { return Name; }
            public int GetState() { return State; }
            public bool GetTests(List<DiagnosticsTestProxy> tests) { tests.AddRange(Tests.Select(Proxy)); return true; }
            public bool GetUnits(List<DiagnosticsTestProxy> units) { return GetTests(units); }

            public static DiagnosticsTestProxy Proxy(TestHost test)
            {
                var proxy = new DiagnosticsTestProxy();
                proxy.InitCallbackInterface(test);
                return proxy;
            }
        }

        private readonly Drive _drive;
        private readonly TestHost _set;
        private readonly List<TestHost> _failed = new List<TestHost>();
        private int _selectedFailure = -1;
        public DiagnosticsManagerProxy Proxy;

        public DiagnosticsHost(Drive drive)
        {
            _drive = drive;
            _set = new TestHost { Name = "Axis diagnostics" };
            _set.Tests.Add(Unit("Motor",
                Test("Motor current", () => _drive.Get(0x3001, 1) <= _drive.Get(0x3001, 2) ? null : "Nominal current above the output current limit"),
                Test("Motor speed", () => _drive.Get(0x6081, 0) <= _drive.Get(0x6080, 0) ? null : "Profile velocity above the maximal motor speed")));
            _set.Tests.Add(Unit("Sensors",
                Test("Main sensor", () => Connected(2, "SControlStructureBits_MainSensor") ? null : "The main sensor is on no connector"),
                Test("Commutation sensor", () => Connected(3, "SCommutationSensorsBits_SensorAbs") ? null : "The commutation sensor is on no connector")));
            _set.Tests.Add(Unit("Device",
                Test("Device state", () => _drive.DeviceState != Drive.State.Fault ? null : "The drive is in fault")));
        }

        private static TestHost Unit(string name, params TestHost[] tests)
        {
            var unit = new TestHost { Name = name };
            unit.Tests.AddRange(tests);
            return unit;
        }

        private static TestHost Test(string name, Func<string> check)
        {
            return new TestHost { Name = name, Check = check };
        }

        /// <summary>True when the connector of the sensor that the struct variable selects has a functionality.</summary>
        private bool Connected(byte subIndex, string variableId)
        {
            var sensor = _drive.Find(0x3000, subIndex).Variable(variableId).Get(_drive.Get(0x3000, subIndex));
            return sensor >= 1 && sensor <= 3 && _drive.Get(0x3002, (byte)sensor) != 0;
        }

        private TestHost Find(uint testUnit, int test)
        {
            return testUnit < _set.Tests.Count && test >= 0 && test < _set.Tests[(int)testUnit].Tests.Count ? _set.Tests[(int)testUnit].Tests[test] : null;
        }

        private IEnumerable<TestHost> AllTests
        {
            get { return _set.Tests.SelectMany(u => u.Tests); }
        }
        #endregion

        #region Runs
        public bool InitTestSet()
        {
            foreach (var test in AllTests.Concat(_set.Tests).Where(t => t.State != (int)DiagnosticsTestProxy.DiagnosticsManagerTestState.Disabled))
            {
                test.State = (int)DiagnosticsTestProxy.DiagnosticsManagerTestState.Initialized;
            }
            _set.State = (int)DiagnosticsSetProxy.DiagnosticsManagerSetState.Initialized;
            _failed.Clear();
            _selectedFailure = -1;
            Report(true);
            return true;
        }

        public void StartTestSet()
        {
            if (_set.State == (int)DiagnosticsSetProxy.DiagnosticsManagerSetState.NotInitialized)
            {
                _set.State = (int)DiagnosticsSetProxy.DiagnosticsManagerSetState.NotExecutable;
                Report(true);
                return;
            }
            _set.State = (int)DiagnosticsSetProxy.DiagnosticsManagerSetState.Executing;
            Report(true);
            _failed.Clear();
            foreach (var unit in _set.Tests)
            {
                foreach (var test in unit.Tests.Where(t => t.State != (int)DiagnosticsTestProxy.DiagnosticsManagerTestState.Disabled))
                {
                    test.Failure = test.Check();
                    test.State = (int)(test.Failure == null ? DiagnosticsTestProxy.DiagnosticsManagerTestState.Passed : DiagnosticsTestProxy.DiagnosticsManagerTestState.Failed);
                    if (test.Failure != null)
                    {
                        _failed.Add(test);
                    }
                    Report(false);
                }
                unit.State = (int)(unit.Tests.Any(t => t.Failure != null && t.State == (int)DiagnosticsTestProxy.DiagnosticsManagerTestState.Failed)
                    ? DiagnosticsTestProxy.DiagnosticsManagerTestState.Failed : DiagnosticsTestProxy.DiagnosticsManagerTestState.Passed);
            }
            _set.State = (int)(_failed.Count == 0 ? DiagnosticsSetProxy.DiagnosticsManagerSetState.Finished : DiagnosticsSetProxy.DiagnosticsManagerSetState.Failed);
            Report(true);
        }

        public void StopTestSet()
        {
            if (_set.State == (int)DiagnosticsSetProxy.DiagnosticsManagerSetState.Executing)
            {
                _set.State = (int)DiagnosticsSetProxy.DiagnosticsManagerSetState.Interrupted;
                Report(true);
            }
        }

        private void Report(bool set)
        {
            if (Proxy == null)
            {
                return;
            }
            if (set)
            {
                Proxy.OnDiagnosticsManagerSetStateChange();
            }
            else
            {
                Proxy.OnDiagnosticsManagerTestStateChange();
            }
        }

        public bool EnableTest(uint testUnit, int test)
        {
            var t = Find(testUnit, test);
            if (t == null)
            {
                return false;
            }
            t.State = (int)DiagnosticsTestProxy.DiagnosticsManagerTestState.NotInitialized;
            return true;
        }

        public bool DisableTest(uint testUnit, int test)
        {
            var t = Find(testUnit, test);
            if (t == null)
            {
                return false;
            }
            t.State = (int)DiagnosticsTestProxy.DiagnosticsManagerTestState.Disabled;
            return true;
        }

        public bool IsDiagnosticsAvailable() { return AllTests.Any(); }
        #endregion

        #region Results
        public bool GetTestSet(ref DiagnosticsSetProxy testSet)
        {
            testSet = new DiagnosticsSetProxy();
            testSet.InitCallbackInterface(_set);
            return true;
        }

        public bool SelectFailureReaction(uint failureIndex)
        {
            if (failureIndex >= _failed.Count)
            {
                return false;
            }
            _selectedFailure = (int)failureIndex;
            return true;
        }

        public bool GetActiveFailureSet(ref DiagnosticsFailureSetProxy failureSet)
        {
            failureSet = new DiagnosticsFailureSetProxy();
            failureSet.InitCallbackInterface(new FailureSetHost(this));
            return true;
        }

        /// <summary>The failures of the last run.</summary>
        public class FailureSetHost : IDiagnosticsFailureSetProxyCallback, IInteropCallback
        {
            private readonly DiagnosticsHost _diagnostics;

            public FailureSetHost(DiagnosticsHost diagnostics)
            {
                _diagnostics = diagnostics;
            }

            public bool GetFailures(List<DiagnosticsFailureProxy> failures)
            {
                for (var i = 0; i < _diagnostics._failed.Count; i++)
                {
                    var failure = new DiagnosticsFailureProxy();
                    failure.InitCallbackInterface(new FailureHost(_diagnostics._failed[i], i == _diagnostics._selectedFailure));
                    failures.Add(failure);
                }
                return true;
            }
        }

        /// <summary>A failed test: its reason and the reaction to it.</summary>
        public class FailureHost : IDiagnosticsFailureProxyCallback, IInteropCallback
        {
            private readonly TestHost _test;
            private readonly bool _selected;

            public FailureHost(TestHost test, bool selected)
            {
                _test = test;
                _selected = selected;
            }

            public string GetReasonText() { return _test.Name + ": " + _test.Failure; }
            public string GetReactionCommonText() { return "Correct the configuration and run the test set again."; }
            public string GetReactionText() { return "Check the parameters of the test " + _test.Name + "."; }
            public bool IsSelected() { return _selected; }
        }

        public bool GetSystemConfiguration(ref DiagnosticsSystemConfigurationProxy systemConfiguration)
        {
            systemConfiguration = new DiagnosticsSystemConfigurationProxy();
            systemConfiguration.InitCallbackInterface(new SystemConfigurationHost(_drive));
            return true;
        }

        /// <summary>The motor (type and pole pairs) and the configured sensors (sensor types) of the drive.</summary>
        public class SystemConfigurationHost : IDiagnosticsSystemConfigurationProxyCallback, IInteropCallback
        {
            private readonly Drive _drive;

            public SystemConfigurationHost(Drive drive)
            {
                _drive = drive;
            }

            private static DiagnosticsSystemUnitProxy Unit(string name, string qualifier)
            {
                var unit = new DiagnosticsSystemUnitProxy();
                unit.InitCallbackInterface(new SystemUnitHost { Name = name, Qualifier = qualifier });
                return unit;
            }

            public bool GetMotorUnit(ref DiagnosticsSystemUnitProxy motorUnit)
            {
                var type = _drive.Find(0x6402, 0);
                motorUnit = Unit(type.Format(_drive.Get(0x6402, 0), CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes.ValueFormat.Enum),
                    _drive.Get(0x3001, 3) + " pole pairs");
                return true;
            }

            public bool GetSensorUnits(List<DiagnosticsSystemUnitProxy> sensorUnits)
            {
                var configuration = _drive.Find(0x3000, 1);
                foreach (var variable in configuration.Variables)
                {
                    var type = variable.Get(_drive.Get(0x3000, 1));
                    if (type != 0)
                    {
                        sensorUnits.Add(Unit(variable.Id.Substring(variable.Id.IndexOf('_') + 1, 7), "Type " + type));
                    }
                }
                return true;
            }
        }

        /// <summary>One unit of the system configuration.</summary>
        public class SystemUnitHost : IDiagnosticsSystemUnitProxyCallback, IInteropCallback
        {
            public string Name;
            public string Qualifier;

            public string GetName() { return Name; }
            public string GetQualifier() { return Qualifier; }
        }
        #endregion
    }
}
