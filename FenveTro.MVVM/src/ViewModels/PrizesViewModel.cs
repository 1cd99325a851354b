using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>The prizes the user's points can buy.</summary>
    public class PrizesViewModel : BaseViewModel
    {
        private PrizesResult prResult;

        public PrizesViewModel()
        {
            ShowPrizeDetailsCommand = new MvxCommand<PrizeModel>(prize => NavigationService.Navigate<PrizeDetailsViewModel, object>(new { prizeId = prize.Id }));
        }

        public PrizesResult PrResult
        {
            get => prResult;
            set => SetProperty(ref prResult, value);
        }

        /// <summary>Opens the given prize's details (navigation parameter key prizeId).</summary>
        public IMvxCommand ShowPrizeDetailsCommand { get; }

        /// <summary>Loads PrResult; a failed call sets HasException and keeps it. Blocks until the service answers.</summary>
        public void GetPrizes()
        {
            HasException = !TrackerCalls.Send("api/tracker/prizes", null, out PrizesResult result, out _);
            if (!HasException)
                PrResult = result;
        }
    }
}
