/*
 * Access kinds for a parameter; Unknown comes first, so it is the default value 0.
 */
namespace CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes
{
    public enum AccessType
    {
        Unknown,
        Const,
        Read,
        Write,
        ReadWrite,
        NoAccess
    }
}
