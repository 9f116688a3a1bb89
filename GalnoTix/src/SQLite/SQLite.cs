/*
 * Declares two bit-flag enums, one for opening a SQLite connection and one for table creation.
 */
using System;
using System.Linq.Expressions;

#pragma warning disable 1591 // XML docs for public items

namespace SQLite
{
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1, ReadWrite = 2, Create = 4,
        NoMutex = 0x8000, FullMutex = 0x10000,
        SharedCache = 0x20000, PrivateCache = 0x40000,
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        /// <summary>
        /// The Protection values are not separate bits: 0x00300000 equals 0x00100000 | 0x00200000,
        /// so test them by equality.
        /// </summary>
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000
    }
}

namespace SQLite {
    [Flags]
    public enum CreateFlags
    {
        None                     = 0,
        ImplicitPK               = 1,
        ImplicitIndex            = 2,
        /// <summary>
        /// AllImplicit is ImplicitPK | ImplicitIndex (1 | 2 = 3).
        /// </summary>
        AllImplicit              = 3,
        AutoIncPK                = 4
    }
}
