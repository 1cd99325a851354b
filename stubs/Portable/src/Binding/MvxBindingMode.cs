// Stand-in for MvvmCross's binding namespace root (MvvmCross.Binding): FenveTro.MVVM imports the namespace;
// no code reads a member of it yet.
namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource
    }
}
