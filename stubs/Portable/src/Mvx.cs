// Stand-in for MvvmCross's static entry point (MvvmCross.Mvx): the app-wide IoC container.
using MvvmCross.IoC;

namespace MvvmCross
{
    /// <summary>
    /// Holds the IoC container every part of the app resolves its services from. A fresh
    /// container is there from the start; a setup or a test may replace it.
    /// </summary>
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; set; } = new MvxIoCProvider();
    }
}
