/*
 * Base members inherited by both the plain and the structured parameter entry callbacks: a string
 * unique id, a 16-bit index, a name and a visibility flag.
 */
namespace ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary.Interfaces
{
    public interface IParameterEntryBaseProxyCallback
    {
        string GetUniqueId();

        ushort GetIndex();

        string GetParameterName();

        bool IsVisible();
    }
}
