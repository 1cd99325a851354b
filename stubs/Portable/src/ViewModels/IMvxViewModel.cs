// Stand-in for MvvmCross's view-model contracts (MvvmCross.ViewModels.IMvxViewModel and
// IMvxViewModel<TParameter>): the lifecycle the navigation service runs.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void Start();
        void Prepare();
        Task Initialize();
    }

    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    /// <summary>Presentation values handed to a navigation; no caller passes one.</summary>
    public interface IMvxBundle
    {
    }
}
