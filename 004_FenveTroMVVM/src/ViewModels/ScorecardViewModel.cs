using System.Runtime.CompilerServices;

namespace FenveTro.MVVM.ViewModels
{
    internal delegate void TimerCallback(object? state);
}
