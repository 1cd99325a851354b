// Stand-in for MvvmCross's exception type (MvvmCross.Exceptions.MvxException): errors MvvmCross itself raises.
using System;

namespace MvvmCross.Exceptions
{
    public class MvxException : Exception
    {
        public MvxException(string message) : base(message)
        {
        }
    }
}
