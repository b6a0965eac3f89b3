using System;

namespace Sugar
{
    /// <summary>
    /// A Flags enum, so values can be combined with OR.
    /// </summary>
    [Flags]
    public enum SQLiteOpenFlags {
        /// <summary>
        /// ReadOnly, ReadWrite and Create are bits 1, 2 and 4.
        /// </summary>
        ReadOnly = 1, ReadWrite = 2, Create = 4,
        NoMutex = 0x8000, FullMutex = 0x10000,
        SharedCache = 0x00020000, PrivateCache = 0x00040000,
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        /// <summary>
        /// 0x00300000 is the two bits of 0x00100000 and 0x00200000 set together.
        /// </summary>
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000
    }

    /// <summary>
    /// Provides a set of different types of logging to manage.
    /// </summary>
    [Flags]
    public enum LoggerEnum
    {
        /// <summary>
        /// None is zero, so it sets no bits.
        /// </summary>
        None = 0,           // None to Release Build
        Console = 1 << 0,   // Debug
        File = 1 << 1,      // Debug, Custom
        Web = 1 << 2,       // Debug, Staging, Production
        Server = 1 << 3,    // Debug, Staging, Production
        /// <summary>
        /// All is 1 | 2 | 4 | 8 = 15.
        /// </summary>
        All = (1 << 0) | (1 << 1) | (1 << 2) | (1 << 3)    // All

    }
}
