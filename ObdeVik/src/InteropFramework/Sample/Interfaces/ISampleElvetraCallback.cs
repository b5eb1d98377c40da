/*
 * A sample interop callback. It takes an int and a string, and it hands its results back through
 * two ref parameters as well as its bool return.
 */
namespace ObdeVik.InteropFramework.Sample.Interfaces
{
    public interface ISampleElvetraCallback
    {
        bool CallbackMethod(int value, string text, ref int returnValue, ref string returnText);
    }
}
