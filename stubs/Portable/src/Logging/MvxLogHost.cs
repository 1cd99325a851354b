// Stand-in for MvvmCross's log host (MvvmCross.Logging.MvxLogHost): the logger the setup made from the app's logger
// factory.
using Microsoft.Extensions.Logging;

namespace MvvmCross.Logging
{
    public static class MvxLogHost
    {
        public static ILogger Default { get; set; }
    }
}
