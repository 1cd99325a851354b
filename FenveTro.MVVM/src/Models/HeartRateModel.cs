/*
 * Holds a heart-rate integer and derives its display text, e.g. Value 72 gives Name "72 bpm".
 */
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models
{
    public class HeartRateModel : MvxViewModel
    {
        public int Value { get; set; }

        public string Name
        {
            get => this.Value.ToString() + " bpm";
        }
    }
}
