using System;

namespace Sugar
{
    /// <summary>
    /// Flags combine; AllImplicit is ImplicitPK and ImplicitIndex together (1 | 2 = 3).
    /// </summary>
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK = 1,    // create a primary key for field with ID as the name
        ImplicitIndex = 2, //generate indexes
        AllImplicit = 3,
        AutoIncPK = 4,
    }
}
