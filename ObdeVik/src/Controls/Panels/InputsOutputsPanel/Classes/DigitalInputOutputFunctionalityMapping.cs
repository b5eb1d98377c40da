/*
 * Translates a numeric digital input or output functionality code into the unique id of the
 * parameter struct variable that holds that functionality's value. Both static methods return true
 * and fill the ref string for a known code.
 */
using System;

namespace ObdeVik.Controls.Panels.InputsOutputsPanel.Classes
{
    /// <summary>
    /// Stateless holder of the two lookups; there is no instance state.
    /// </summary>
    public class DigitalInputOutputFunctionalityMapping
    {
        /// <summary>
        /// Known input codes are 0x00 to 0x02, 0x10 to 0x15 and 0x18 to 0x1A; for example, 0x11
        /// yields "SDigInFunctValue_GeneralPurposeB" and true. Any other code, such as 0x03 or
        /// 0x16, returns false and leaves variableUniqueId exactly as the caller passed it, so the
        /// result must be checked before the string is used.
        /// </summary>
        public static bool GetDigitalInputFunctionalityValueVariableId(ref String variableUniqueId, long functionality)
        {
            bool _status = false;
            switch (functionality)
            {
                // Putting default first does not change matching, since a C# switch selects by
                // value, not position.
                default:
                    break;
                case 0x00:
                    {
                        variableUniqueId = "SDigInFunctValue_NegLimitSwitch";
                        _status = true;
                    }
                    break;
                case 0x01:
                    {
                        variableUniqueId = "SDigInFunctValue_PosLimitSwitch";
                        _status = true;
                    }
                    break;
                case 0x02:
                    {
                        variableUniqueId = "SDigInFunctValue_HomeSwitch";
                        _status = true;
                    }
                    break;
                case 0x10:
                    {
                        variableUniqueId = "SDigInFunctValue_GeneralPurposeA";
                        _status = true;
                    }
                    break;
                case 0x11:
                    {
                        variableUniqueId = "SDigInFunctValue_GeneralPurposeB";
                        _status = true;
                    }
                    break;
                case 0x12:
                    {
                        variableUniqueId = "SDigInFunctValue_GeneralPurposeC";
                        _status = true;
                    }
                    break;
                case 0x13:
                    {
                        variableUniqueId = "SDigInFunctValue_GeneralPurposeD";
                        _status = true;
                    }
                    break;
                case 0x14:
                    {
                        variableUniqueId = "SDigInFunctValue_GeneralPurposeE";
                        _status = true;
                    }
                    break;
                case 0x15:
                    {
                        variableUniqueId = "SDigInFunctValue_GeneralPurposeF";
                        _status = true;
                    }
                    break;
                // Codes 0x18 to 0x1A give the limit switch variants without errors and the touch
                // probe, after a gap at 0x16 and 0x17.
                case 0x18:
                    {
                        variableUniqueId = "SDigInFunctValue_NegLimitSwitchWithoutErrors";
                        _status = true;
                    }
                    break;
                case 0x19:
                    {
                        variableUniqueId = "SDigInFunctValue_PosLimitSwitchWithoutErrors";
                        _status = true;
                    }
                    break;
                case 0x1A:
                    {
                        variableUniqueId = "SDigInFunctValue_TouchProbe";
                        _status = true;
                    }
                    break;
            }
            return _status;
        }

        /// <summary>
        /// Output codes form a smaller set: 0x00, 0x10 to 0x12 and 0x18. The same code can map
        /// differently for inputs and outputs: 0x18 is the holding brake here but the negative
        /// limit switch without errors for inputs, and 0x13 is valid only for inputs.
        /// </summary>
        public static bool GetDigitalOutputFunctionalityValueVariableId(ref String variableUniqueId, long functionality)
        {
            bool _status = false;

            switch (functionality)
            {
                default:
                    break;
                case 0x00:
                    {
                        variableUniqueId = "SDigOutFunctValue_SetBrakeGpio";
                        _status = true;
                    }
                    break;
                case 0x10:
                    {
                        variableUniqueId = "SDigOutFunctValue_GeneralPurposeA";
                        _status = true;
                    }
                    break;
                case 0x11:
                    {
                        variableUniqueId = "SDigOutFunctValue_GeneralPurposeB";
                        _status = true;
                    }
                    break;
                case 0x12:
                    {
                        variableUniqueId = "SDigOutFunctValue_GeneralPurposeC";
                        _status = true;
                    }
                    break;
                case 0x18:
                    {
                        variableUniqueId = "SDigOutFunctValue_HoldingBrake";
                        _status = true;
                    }
                    break;
            }
            return _status;
        }
    }
}
