namespace CommonNetLib.CommunicationModel.Definitions
{
    /// <summary>
    /// Address of one object in an axis's parameter dictionary: index and subindex, and the axis
    /// whose dictionary holds it.
    /// </summary>
    public class CANopenObject
    {
        public CANopenObject(int index, int subIndex, ushort axisId)
        {
            Index = (ushort)index;
            SubIndex = (byte)subIndex;
            AxisId = axisId;
        }

        public ushort Index { get; private set; }

        public byte SubIndex { get; private set; }

        public ushort AxisId { get; private set; }
    }
}
