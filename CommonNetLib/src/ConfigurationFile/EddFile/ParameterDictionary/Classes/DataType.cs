namespace CommonNetLib.ConfigurationFile.EddFile.ParameterDictionary.Classes
{
    /// <summary>
    /// Enum to declare the variable type of the parameter.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Variable type is unknown.
        /// </summary>
        Unknown,
        //
        // Fixed Size signed Ints
        //
        /// <summary>
        /// Variable type of signed 8 bit integer.
        /// </summary>
        Int8,
        /// <summary>
        /// Variable type of signed 16 bit integer.
        /// </summary>
        Int16,
        /// <summary>
        /// Variable type of signed 32 bit integer.
        /// </summary>
        Int32,
        /// <summary>
        /// Variable type of signed 64 bit integer.
        /// </summary>
        int64,
        //
        // Fixed Size unsigned Ints
        //
        /// <summary>
        /// Variable type of unsigned 8 bit integer.
        /// </summary>
        UInt8,
        /// <summary>
        /// Variable type of unsigned 16 bit integer.
        /// </summary>
        UInt16,
        /// <summary>
        /// Variable type of unsigned 32 bit integer.
        /// </summary>
        UInt32,
        /// <summary>
        /// Variable type of unsigned 64 bit integer.
        /// </summary>
        UInt64,
        //
        // Floats
        //
        /// <summary>
        /// Variable type of Float.
        /// Possible formats are:
        ///     Fix32
        ///     IEEE 754: Single Precision (32 bit)
        ///     IEEE 754: Double Precision (64 bit)
        /// </summary>
        Float,
        //
        // string types
        //
        /// <summary>
        /// Variable type of string
        /// </summary>
        String,
        /// <summary>
        /// Variable type of Domain
        /// </summary>
        Domain,
        /// <summary>
        /// Variable type of Array.
        /// Array 
        ///     (sizeof(Int8) * size)
        ///                     |
        ///                     Int32
        /// An array contains several variables of on variable type.
        /// Accessible per subindex.
        /// </summary>
        Array,
        /// <summary>
        /// Variable type of enum
        /// </summary>
        Enum,
        /// <summary>
        /// Variable type of struct
        /// Struct
        ///      x
        ///     -----
        ///     |   |
        ///     |   -----
        ///     |   |   |
        ///     y   z   z
        /// A struct contains several variables of any variable type.
        /// Accessible per subindex.
        /// </summary>
        Struct,
        /// <summary>
        /// Variable type of boolean
        /// </summary>
        Boolean,
        /// <summary>
        /// Variable type of bitset
        /// </summary>
        Bitset,
    }

}
