// Replacement of the MvvmCross package, written for this project: the linker hint attribute (nothing links here, it only marks).
using System;

namespace MvvmCross
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
    }
}
