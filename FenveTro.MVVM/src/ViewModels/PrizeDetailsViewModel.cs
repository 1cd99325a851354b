using System;
using System.Globalization;
using System.Linq;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>One prize (navigation parameter key prizeId) with its sizes, stock and the user's points.</summary>
    public class PrizeDetailsViewModel : BaseViewModel
    {
        private PrizeModel selectedPrize;
        private int availablePoints;

        public PrizeDetailsViewModel()
        {
            ShowShippingInfoCommand = new MvxCommand<PrizeModel>(prize => NavigationService.Navigate<ShippingInfoViewModel, object>(prize));
        }

        public int PrizeId { get; set; }

        /// <summary>The prize; null when it could not be loaded.</summary>
        public PrizeModel SelectedPrize
        {
            get => selectedPrize;
            set => SetProperty(ref selectedPrize, value);
        }

        /// <summary>The user's redeemable points.</summary>
        public int AvailablePoints
        {
            get => availablePoints;
            set => SetProperty(ref availablePoints, value);
        }

        public string FormattedAvailablePoints => AvailablePoints.ToString("N0", CultureInfo.InvariantCulture);

        /// <summary>True when the prize comes in one size (OneSize).</summary>
        public bool IsOneSize => SelectedPrize?.PrizeStockList?.Count == 1;

        public string OneSize => IsOneSize ? SelectedPrize.PrizeStockList[0].PrizeSize : null;

        /// <summary>Opens the shipping form for the given prize, with its chosen PrizeSize.</summary>
        public IMvxCommand ShowShippingInfoCommand { get; }

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            if (dictionaryParams.TryGetValue("prizeId", out var id))
                PrizeId = int.Parse(id);
        }

        /// <summary>Loads SelectedPrize and AvailablePoints; blocks until the service answers.</summary>
        public void GetPrizeDetails()
        {
            HasException = !TrackerCalls.Send("api/tracker/prizedetails?id=" + PrizeId, null, out PrizeDetailsResult result, out _);
            SelectedPrize = result?.Prize;
            AvailablePoints = result?.AvailablePoints ?? 0;
        }

        /// <summary>Asks to be told when SelectedPrize's PrizeSize is back in stock; marks its NotifyList entry.</summary>
        public void SendPrizeStockNotification()
        {
            HasException = !TrackerCalls.Send("api/tracker/prizestocknotification", new { PrizeId = SelectedPrize.Id, SelectedPrize.PrizeSize }, out object _, out _);
            var notify = SelectedPrize.NotifyList?.FirstOrDefault(n => string.Equals(n.PrizeSize, SelectedPrize.PrizeSize, StringComparison.OrdinalIgnoreCase));
            if (!HasException && notify != null)
                notify.IsNotify = true;
        }

        private sealed class PrizeDetailsResult
        {
            public PrizeModel Prize { get; set; }
            public int AvailablePoints { get; set; }
        }
    }
}
