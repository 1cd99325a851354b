using System;

namespace SQLite
{
    /// <summary>
    /// These values are bits. AllImplicit is 1 | 2 = 3. The full-text values sit at 0x100 and
    /// 0x200, clear of the low bits, so FullTextSearch4 | AllImplicit = 0x203.
    /// </summary>
    [Flags]
    public enum CreateFlags
    {
        None = 0,

        /// <summary>
        /// Create a primary key index for a property called 'Id' (case-insensitive).
        /// This avoids the need for the [PrimaryKey] attribute.
        /// </summary>
        ImplicitPK = 1,

        /// <summary>
        /// Create an index for a property ending in 'Id' (case-insensitive).
        /// This avoids the need for the [Indexed] attribute.
        /// </summary>
        ImplicitIndex = 2,

        /// <summary>
        /// Create a primary key for a property called 'Id' and
        /// create an index for a property ending in 'Id' (both case-insensitive).
        /// </summary>
        AllImplicit = 3,

        /// <summary>
        /// Force the primary key property to be auto incrementing.
        /// This avoids the need for the [AutoIncrement] attribute.
        /// </summary>
        AutoIncPK = 4,

        /// <summary>
        /// Create virtual table using FTS3
        /// </summary>
        FullTextSearch3 = 0x100,

        /// <summary>
        /// Create virtual table using FTS4
        /// </summary>
        FullTextSearch4 = 0x200
    }
}
