/*
 * Packs a controller-view selection into one 32-bit function id and unpacks it again. The top byte
 * holds the category, the next byte the controller dashboard function, the byte below that the
 * axis dashboard function, and the low byte the axis number in its high nibble and the maximize
 * flag in its low nibble. The FunctionId getter builds the id from the four fields. Init reverses
 * it, and the int constructor relies on Init. Equality uses the packed id for == and the
 * individual fields for Equals and GetHashCode.
 */
namespace ObdeVik.Controls.ControllerView.Classes
{
    public class ControllerViewFunctions
    {
        /// <summary>
        /// Each mask selects one byte of the 32-bit id, from the category in the top byte down to
        /// the combined axis and maximize byte.
        /// </summary>
        private const uint BaseFunctionMask = 0xFF000000;
        private const uint ControllerDashboardFunctionMask = 0x00FF0000;
        private const uint AxisDashboardFunctionMask = 0x0000FF00;
        private const uint AxisNumberMask = 0x000000FF;

        /// <summary>
        /// These are top-byte category values; Init accepts only ControllerViewFunctionId, so
        /// passing ParameterDictionaryFunctionId to the constructor throws.
        /// </summary>
        public const int ControllerViewFunctionId = 0x01000000;
        public const int ParameterDictionaryFunctionId = 0x02000000;

        private ControllerDashboardFunction _controllerDashboard = ControllerDashboardFunction.None;
        private AxisDashboardFunction _axisDashboard = AxisDashboardFunction.None;
        private byte _maximizeFlag = 0;
        private byte _axisNumber = 0;
        
        public ControllerViewFunctions()
        {
        }

        /// <summary>
        /// Throws when Init rejects the id, so an instance built this way always holds decoded
        /// fields.
        /// </summary>
        public ControllerViewFunctions(int functionId)
        {
            bool initOk = Init(functionId);
            if (!initOk)
            {
                throw new System.ArgumentException("Function id not supported");
            }
        }

        public int FunctionId
        {
            get
            {
                // Example: Status (2), Homing (4), axis 3 and maximize 1 give 0x01000000 +
                // 0x020000 + 0x0400 + 0x31 = 0x01020431.
                int value = ControllerViewFunctionId;

                value += (int)_controllerDashboard << 16;
                value += (int)_axisDashboard << 8;
                // The cast to byte keeps only eight bits and each part gets a nibble, so values
                // above 15 do not round-trip through Init.
                value += (byte)((_axisNumber << 4) | _maximizeFlag);

                return value;
            }
        }

        public ControllerDashboardFunction ControllerDashboard
        {
            get { return _controllerDashboard; }
            set
            {
                _controllerDashboard = value;
            }
        }

        public AxisDashboardFunction AxisDashboard
        {
            get { return _axisDashboard; }
            set
            {
                _axisDashboard = value;
            }
        }

        public byte AxisNumber
        {
            get { return _axisNumber; }
            set { _axisNumber = value; }
        }

        public byte MaximizeFlag 
        { 
            get { return _maximizeFlag; }
            set { _maximizeFlag = value; }
        }

        /// <summary>
        /// Two null references are equal through ReferenceEquals; the casts to object keep the null
        /// test from calling this operator again.
        /// </summary>
        public static bool operator == (ControllerViewFunctions a, ControllerViewFunctions b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            
            return a.FunctionId == b.FunctionId;
        }

        public static bool operator != (ControllerViewFunctions a, ControllerViewFunctions b)
        {
            return !(a == b);
        }

        public enum ControllerDashboardFunction: int
        {
            None = 0,
            Panels,
            Status,
            Overview,
            Parameters,
        }

        public enum AxisDashboardFunction: int
        {
            None = 0,
            Panels,
            Status,
            SingleTarget,
            Homing,
            Recorder,
            InputsOutputs,
            Parameters,
            Startup,
            Regulation,
            Diagnostics,
        }

        /// <summary>
        /// Returns false and leaves every field unchanged when the top byte is not
        /// ControllerViewFunctionId.
        /// </summary>
        public bool Init(int functionId)
        {
            bool functionFound = false;

            if ((functionId & BaseFunctionMask) == ControllerViewFunctionId)
            {
                _controllerDashboard = (ControllerDashboardFunction)((functionId & ControllerDashboardFunctionMask) >> 16);
                _axisDashboard = (AxisDashboardFunction)((functionId & AxisDashboardFunctionMask) >> 8);
                byte axisNumberAndMaximizeFlag = (byte)((functionId & AxisNumberMask));
                _maximizeFlag = (byte)(axisNumberAndMaximizeFlag & 0x0F);
                _axisNumber = (byte)((axisNumberAndMaximizeFlag >> 4) & 0x0F);
                functionFound = true;
            }

            return functionFound;
        }

        /// <summary>
        /// Reads the other instance's fields directly, so callers must pass a non-null instance.
        /// </summary>
        protected bool Equals(ControllerViewFunctions other)
        {
            return _controllerDashboard == other._controllerDashboard && _axisDashboard == other._axisDashboard && _maximizeFlag == other._maximizeFlag && _axisNumber == other._axisNumber;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so a derived instance never equals a base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((ControllerViewFunctions) obj);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplications by 397 wrap on overflow; the hash uses the same
            // fields as Equals, so equal objects hash alike.
            unchecked
            {
                int hashCode = (int) _controllerDashboard;
                hashCode = (hashCode*397) ^ (int) _axisDashboard;
                hashCode = (hashCode*397) ^ _maximizeFlag.GetHashCode();
                hashCode = (hashCode*397) ^ _axisNumber.GetHashCode();
                return hashCode;
            }
        }
    }
}
