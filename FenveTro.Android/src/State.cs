/*
 * Holds the chosen Bluetooth LE device and service; ClearSelectedState resets only the device and
 * leaves the service.
 */
using Plugin.BLE.Abstractions.Contracts;
using Android.Runtime;

namespace FenveTro.Android
{
    public class State
    {
        public IDevice SelectedDevice { get; set; }
        public IService SelectedService { get; set; }

        public State()
        {
            
        }

        protected void ClearSelectedState()
        {
            SelectedDevice = null;
        }
   }
}
