using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Hardware.Definitions;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.Interfaces;

namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile
{
    /// <summary>
    /// The hardware connectors of an axis, as the native core adds them, bound to a parameter
    /// dictionary through the callback. Sensor connectors are found by their Index (the sensor
    /// number). A set of sensor ids is a ushort holding one sensor number per 4-bit nibble, low
    /// nibble first, where 0 means no sensor: 0x21 stands for sensors 1 and 2.
    /// </summary>
    public class ConnectorsProxy : IInteropCallbackInit
    {
        private const int SensorIdBits = 4;
        private const int SensorIdMask = 0xF;
        private const string SensorIdSeparator = ", ";

        /// <summary>
        /// <para>Interface for communication with the CLR side.</para>
        /// <para>The IInteropCallback reference is from component CommonProxyLib!</para>
        /// </summary>
        private IConnectorsProxyCallback _proxyCallback;

        /// <summary>
        /// The list is created once and never replaced.
        /// </summary>
        private readonly List<ConnectorProxy> _connectorList = new List<ConnectorProxy>();

        /// <summary>
        /// Exposes the live list, not a copy.
        /// </summary>
        public IEnumerable<ConnectorProxy> ConnectorItems
        {
            get
            {
                return _connectorList;
            }
        }

        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool ret = false;

            var newCallback = callback as IConnectorsProxyCallback;
            // The check is on the original reference, so a callback of the wrong type still
            // returns true and stores null.
            if (callback != null)
            {
                _proxyCallback = newCallback;
                ret = true;
            }

            return ret;
        }

        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// Entries keep their insertion order; a null connector is not added.
        /// </summary>
        public bool AddConnector(ConnectorProxy connector)
        {
            bool retVal = false;
            if (connector != null)
            {
                _connectorList.Add(connector);
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Without a registered callback the dictionary is not connected and false is returned.
        /// </summary>
        public bool ConnectParameterDictionary(ParameterDictionaryProxy parameterDictionaryProxy)
        {
            bool retVal = false;
            if (_proxyCallback != null)
            {
                retVal = _proxyCallback.ConnectParameterDictionary(parameterDictionaryProxy);
            }
            return retVal;
        }

        /// <summary>
        /// The sensor connector with this sensor number, or null.
        /// </summary>
        public ConnectorProxy GetSensorConnector(int sensorIndex)
        {
            ConnectorProxy retVal = null;
            foreach (ConnectorProxy connector in _connectorList)
            {
                if (connector != null && connector.Type == ConnectorType.Sensor && connector.Index == sensorIndex)
                {
                    retVal = connector;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// How many sensors the set names. Example: 0x21 gives 2.
        /// </summary>
        public int GetNumberOfSensors(ushort sensorIds)
        {
            return GetSensorIndexes(sensorIds).Count;
        }

        /// <summary>
        /// True when every sensor of the set has a sensor connector with a functionality other than
        /// none (value 0). An empty set is valid.
        /// </summary>
        public bool AreSensorIdFunctionalitiesValid(ushort sensorIds)
        {
            bool retVal = true;
            foreach (int sensorIndex in GetSensorIndexes(sensorIds))
            {
                ConnectorProxy connector = GetSensorConnector(sensorIndex);
                if (connector == null || connector.FunctionalityValue == 0)
                {
                    retVal = false;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// The connector id and functionality of one sensor (for example "X5 Digital Encoder"),
        /// followed by a line break when lineBreak is set. Empty when no sensor connector has this
        /// number.
        /// </summary>
        public string GetSensorIdFunctionality(int sensorIndex, bool lineBreak)
        {
            string retVal = string.Empty;
            ConnectorProxy connector = GetSensorConnector(sensorIndex);
            if (connector != null)
            {
                retVal = connector.IdFunctionality;
                if (lineBreak)
                {
                    retVal += "\n";
                }
            }
            return retVal;
        }

        /// <summary>
        /// The id and functionality of each sensor of the set, in nibble order, separated by ", "
        /// or, when lineBreak is set, each followed by a line break. Sensors without a connector
        /// are left out.
        /// </summary>
        public string GetSensorIdFunctionalities(ushort sensorIds, bool lineBreak)
        {
            var texts = new List<string>();
            foreach (int sensorIndex in GetSensorIndexes(sensorIds))
            {
                string text = GetSensorIdFunctionality(sensorIndex, lineBreak);
                if (!string.IsNullOrEmpty(text))
                {
                    texts.Add(text);
                }
            }
            return string.Join(lineBreak ? string.Empty : SensorIdSeparator, texts);
        }

        private static List<int> GetSensorIndexes(ushort sensorIds)
        {
            var sensorIndexes = new List<int>();
            for (int shift = 0; shift < 16; shift += SensorIdBits)
            {
                int sensorIndex = (sensorIds >> shift) & SensorIdMask;
                if (sensorIndex != 0)
                {
                    sensorIndexes.Add(sensorIndex);
                }
            }
            return sensorIndexes;
        }
    }
}
