// Stands for the native core's hardware description of the drive (host): the digital inputs and
// outputs, the sensor connectors and the units, joined to the entries of a parameter dictionary.
using System.Collections.Generic;
using System.Linq;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.InputsOutputs.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Units.Interfaces;

namespace Host
{
    /// <summary>
    /// The digital inputs (four) and outputs (two) of an axis: functionality, functionality state,
    /// polarity and state are the entries (and their bit of the struct) of the dictionary joined.
    /// </summary>
    public class InputsOutputsHost : IInputsOutputsProxyCallback, IInteropCallback
    {
        private readonly InputsOutputsProxy _proxy;

        public InputsOutputsHost(InputsOutputsProxy proxy)
        {
            _proxy = proxy;
        }

        public static InputsOutputsProxy Create()
        {
            var proxy = new InputsOutputsProxy();
            proxy.InitCallbackInterface(new InputsOutputsHost(proxy));
            for (var i = 1; i <= 4; i++)
            {
                var input = new DigitalInputProxy();
                input.InitCallbackInterface(new IoHost("DigitalInput" + i, "DI" + i, "Digital input " + i));
                proxy.AddDigitalInput(input);
            }
            for (var i = 1; i <= 2; i++)
            {
                var output = new DigitalOutputProxy();
                output.InitCallbackInterface(new IoHost("DigitalOutput" + i, "DO" + i, "Digital output " + i));
                proxy.AddDigitalOutput(output);
            }
            return proxy;
        }

        public bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy)
        {
            if (parameterDictionaryProxy == null)
            {
                return false;
            }
            var result = true;
            var i = 1;
            foreach (var input in _proxy.DigitalInputItems)
            {
                var bit = "SDigitalInputs_Input" + i;
                result &= input.InitFuncSelection(parameterDictionaryProxy.SearchParameter(0x3142, (byte)i), null) &
                          input.InitFuncState(parameterDictionaryProxy.SearchParameter(0x3141, 3), bit) &
                          input.InitPolarity(parameterDictionaryProxy.SearchParameter(0x3141, 2), bit) &
                          input.InitState(parameterDictionaryProxy.SearchParameter(0x3141, 1), bit);
                i++;
            }
            i = 1;
            foreach (var output in _proxy.DigitalOutputItems)
            {
                var bit = "SDigitalOutputs_Output" + i;
                result &= output.InitFuncSelection(parameterDictionaryProxy.SearchParameter(0x3151, (byte)i), null) &
                          output.InitFuncState(parameterDictionaryProxy.SearchParameter(0x3150, 1), bit) &
                          output.InitPolarity(parameterDictionaryProxy.SearchParameter(0x3150, 2), bit) &
                          output.InitState(parameterDictionaryProxy.SearchParameter(0x3150, 3), bit);
                i++;
            }
            return result;
        }
    }

    /// <summary>Identity of a digital input or output.</summary>
    public class IoHost : IDigitalInputProxyCallback, IDigitalOutputProxyCallback, IInteropCallback
    {
        private readonly string _uniqueId;
        private readonly string _id;
        private readonly string _label;

        public IoHost(string uniqueId, string id, string label)
        {
            _uniqueId = uniqueId;
            _id = id;
            _label = label;
        }

        public string GetUniqueId() { return _uniqueId; }
        public string GetId() { return _id; }
        public string GetLabel() { return _label; }
    }

    /// <summary>The sensor connectors X4, X5, X6 of sensors 1 to 3; the functionality is what the connector carries.</summary>
    public class ConnectorsHost : IConnectorsProxyCallback, IInteropCallback
    {
        private readonly ConnectorsProxy _proxy;

        public ConnectorsHost(ConnectorsProxy proxy)
        {
            _proxy = proxy;
        }

        public static ConnectorsProxy Create()
        {
            var proxy = new ConnectorsProxy();
            proxy.InitCallbackInterface(new ConnectorsHost(proxy));
            for (var i = 1; i <= 3; i++)
            {
                var connector = new ConnectorProxy();
                connector.InitCallbackInterface(new ConnectorHost(i, "X" + (i + 3)));
                proxy.AddConnector(connector);
            }
            return proxy;
        }

        public bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy)
        {
            return parameterDictionaryProxy != null && _proxy.ConnectorItems
                .Select(c => c.InitFuncSelection(parameterDictionaryProxy.SearchParameter(0x3002, (byte)c.Index), null)).ToList().All(r => r);
        }
    }

    /// <summary>Identity of a sensor connector.</summary>
    public class ConnectorHost : IConnectorProxyCallback, IInteropCallback
    {
        private readonly int _index;
        private readonly string _id;

        public ConnectorHost(int index, string id)
        {
            _index = index;
            _id = id;
        }

        public string GetUniqueId() { return "Connector" + _id; }
        public string GetId() { return _id; }
        public new ConnectorType GetType() { return ConnectorType.Sensor; }
        public int GetIndex() { return _index; }
        public string GetLabel() { return "Sensor " + _index; }
    }

    /// <summary>
    /// Units of the physical quantities: positions in increments or revolutions (by the main
    /// sensor resolution of the dictionary joined), velocities in rpm or rps; one is active each.
    /// </summary>
    public class UnitsHost : IParameterUnitsProxyCallback, IInteropCallback
    {
        private readonly ParameterUnitsProxy _proxy;

        public UnitsHost(ParameterUnitsProxy proxy)
        {
            _proxy = proxy;
        }

        public static ParameterUnitsProxy Create()
        {
            var proxy = new ParameterUnitsProxy();
            proxy.InitCallbackInterface(new UnitsHost(proxy));
            return proxy;
        }

        public bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy)
        {
            var resolution = parameterDictionaryProxy == null ? null : parameterDictionaryProxy.SearchParameter(0x3000, 5);
            double increments = 0;
            string unit = "";
            if (resolution == null || !resolution.GetValue(ref increments, ref unit))
            {
                return false;
            }
            _proxy.RemoveAllPhysicalQuantities();
            _proxy.AddPhysicalQuantity(Quantity(PhysicalQuantityType.Position, "Position", new UnitHost("inc", 1, 0), new UnitHost("rev", 1 / increments, 3)));
            _proxy.AddPhysicalQuantity(Quantity(PhysicalQuantityType.Velocity, "Velocity", new UnitHost("rpm", 1, 0), new UnitHost("rps", 1 / 60.0, 2)));
            return true;
        }

        private static ParameterPhysicalQuantityProxy Quantity(PhysicalQuantityType type, string label, params UnitHost[] units)
        {
            var quantity = new ParameterPhysicalQuantityProxy();
            quantity.InitCallbackInterface(new QuantityHost { Type = type, Label = label });
            units[0].Active = true;
            foreach (var unit in units)
            {
                unit.Siblings = units;
                var proxy = new ParameterUnitProxy();
                proxy.InitCallbackInterface(unit);
                quantity.AddUnit(proxy);
            }
            return quantity;
        }
    }

    /// <summary>A physical quantity.</summary>
    public class QuantityHost : IParameterPhysicalQuantityProxyCallback, IInteropCallback
    {
        public PhysicalQuantityType Type;
        public string Label;

        public string GetUniqueId() { return Label; }
        public new PhysicalQuantityType GetType() { return Type; }
        public string GetLabel() { return Label; }
    }

    /// <summary>A unit: conversion from the drive's unit and whether it is the active one of its quantity.</summary>
    public class UnitHost : IParameterUnitProxyCallback, IInteropCallback
    {
        private readonly string _label;
        private readonly double _multiplier;
        private readonly uint _decimalPlaces;
        public bool Active;
        public UnitHost[] Siblings;

        public UnitHost(string label, double multiplier, uint decimalPlaces)
        {
            _label = label;
            _multiplier = multiplier;
            _decimalPlaces = decimalPlaces;
        }

        public string GetUniqueId() { return _label; }
        public string GetLabel() { return _label; }
        public double GetMultiplier() { return _multiplier; }
        public double GetOffset() { return 0; }
        public uint GetDecimalPlaces() { return _decimalPlaces; }
        public bool IsSupported() { return true; }
        public bool IsConfigured() { return Active; }

        public bool ActivateConfiguration()
        {
            foreach (var unit in Siblings)
            {
                unit.Active = unit == this;
            }
            return true;
        }
    }
}
