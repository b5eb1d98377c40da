/*
 * Two empty classes, each with only a parameterless constructor and no state or behaviour.
 */
namespace CommonNetLib.CommunicationModel.Definitions
{
    public class DcsCanOpenCommunication
    {
        public DcsCanOpenCommunication()
        {
        }
    }

    public class DcsElvetraCommunication
    {
        public DcsElvetraCommunication()
        {
        }
    }
}
