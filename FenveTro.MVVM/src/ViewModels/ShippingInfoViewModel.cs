using System.Collections.Generic;
using System.Threading.Tasks;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Redeems a prize (the navigation parameter, with its PrizeSize) and sends it to the address
    /// in ShippingInfo; a custom prize is redeemed with no address.
    /// </summary>
    public class ShippingInfoViewModel : BaseViewModel
    {
        public PrizeModel SelectedPrize { get; set; }

        /// <summary>The address; null for a custom prize.</summary>
        public ShippingInfoModel ShippingInfo { get; set; } = new ShippingInfoModel();

        private List<Country> countries = new List<Country>();
        private List<State> filteredStates = new List<State>();

        public List<Country> Countries
        {
            get => countries;
            set => SetProperty(ref countries, value);
        }

        public List<State> States { get; set; } = new List<State>();

        /// <summary>The states of the chosen country.</summary>
        public List<State> FilteredStates
        {
            get => filteredStates;
            set => SetProperty(ref filteredStates, value);
        }

        /// <summary>The chosen country's name.</summary>
        public string SelectedCountry { get; set; }

        public bool IsZipRequired { get; set; }

        /// <summary>Why ValidateFields or SubmitShippingInfo refused.</summary>
        public string ErrorText { get; set; }

        /// <summary>Set when the prize's size ran out before the redemption; nothing was redeemed.</summary>
        public bool IsOutOfStock { get; set; }

        public override void Prepare(object parameter)
        {
            SelectedPrize = parameter as PrizeModel;
        }

        /// <summary>Loads Countries; false (and HasException) when the call failed.</summary>
        public Task<bool> GetCountriesAsync()
        {
            return Task.Run(() =>
            {
                HasException = !TrackerCalls.Send("api/tracker/countries", null, out List<Country> countries, out _);
                Countries = countries ?? Countries;
                return !HasException;
            });
        }

        /// <summary>Loads States; false (and HasException) when the call failed.</summary>
        public Task<bool> GetStatesAsync()
        {
            return Task.Run(() =>
            {
                HasException = !TrackerCalls.Send("api/tracker/states", null, out List<State> states, out _);
                States = states ?? States;
                return !HasException;
            });
        }

        /// <summary>True when the name, first address line, city, country and (where required) zip are filled; else ErrorText says what is missing.</summary>
        public bool ValidateFields()
        {
            var info = ShippingInfo;
            var valid = !string.IsNullOrWhiteSpace(info.Fullname) && !string.IsNullOrWhiteSpace(info.Address1)
                && !string.IsNullOrWhiteSpace(info.City) && info.CountryId != 0 && (!IsZipRequired || !string.IsNullOrWhiteSpace(info.Zip));
            ErrorText = valid ? null : "Please fill in the name, address, city, country" + (IsZipRequired ? " and zip code." : ".");
            return valid;
        }

        /// <summary>
        /// Redeems SelectedPrize. A refusal (trial or expired user, too few points, missing
        /// address) sets HasException with the service's reason in ErrorText; a size that ran
        /// out sets IsOutOfStock. Blocks until the service answers.
        /// </summary>
        public void SubmitShippingInfo()
        {
            IsOutOfStock = false;
            HasException = !TrackerCalls.Send("api/tracker/redeemprize", new { PrizeId = SelectedPrize.Id, SelectedPrize.PrizeSize, ShippingInfo }, out RedeemResult result, out var error);
            ErrorText = error;
            IsOutOfStock = result?.IsOutOfStock ?? false;
        }

        private sealed class RedeemResult
        {
            public bool IsOutOfStock { get; set; }
        }
    }
}
