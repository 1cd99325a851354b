// Stand-in for MvvmCross's view-model bases (MvvmCross.ViewModels.MvxViewModel and
// MvxViewModel<TParameter>).
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    /// <summary>Lifecycle hooks run by the navigation service in the order Start, Prepare, Initialize.</summary>
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void Start()
        {
        }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }
    }

    /// <summary>A view model that receives a navigation parameter in Prepare(TParameter), after Prepare().</summary>
    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }
}
