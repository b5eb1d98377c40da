using System;

namespace ObdeVik.Controls.Panels.ParameterPanel.Classes
{
    /// <summary>
    /// Plain data holder for the metadata of one parameter entry. It has no behaviour and does no
    /// validation, so any property may be null or zero.
    /// </summary>
    class ParameterEntryCacheItem
    {

        ///<summary>
        /// Unique Id of the corresponding parameter entry
        ///</summary>
        public String UniqueId
        {
            get;
            set;
        }

        ///<summary>
        ///Object dictionary index
        ///</summary>
        public UInt16 Index
        {
            get;
            set;
        }

        ///<summary>
        ///Object dictionary subindex
        ///</summary>
        public byte SubIndex
        {
            get;
            set;
        }

        ///<summary>
        ///Field bit index
        ///</summary>
        public String Bit
        {
            // Kept as text, not as a number, so an empty or null value can stand for an entry that
            // is not a bit field.
            get;
            set;
        }

        ///<summary>
        ///Display name
        ///</summary>
        public String Name
        {
            get;
            set;
        }

        ///<summary>
        ///Data type
        ///</summary>
        public String Type
        {
            get;
            set;
        }

        ///<summary>
        ///Access
        ///</summary>
        public String Access
        {
            get;
            set;
        }

        ///<summary>
        ///True if the entry is structured otherwise, false
        ///</summary>
        public bool Structured
        {
            get;
            set;
        }

        ///<summary>
        ///The corresponding structured variable name.
        ///</summary>
        public String StructVariable
        {
            get;
            set;
        }

        ///<summary>
        ///The bit offset of the corresponding structured variable.
        ///</summary>
        public UInt32 BitOffset
        {
            // Only meaningful when Structured is true. It is the offset within StructVariable.
            get;
            set;
        }

    }
}
