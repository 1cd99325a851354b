using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>The user guide: GetGuide asks the service for the guide page, which the screen's web view loads.</summary>
    public class GuideViewModel : BaseViewModel
    {
        private int receivedBytes;

        /// <summary>The guide page's URL, once GetGuide has it.</summary>
        public string GuideUrl { get; private set; }

        /// <summary>Bytes of the last guide answer; the screen resets it when it closes.</summary>
        public int ReceivedBytes
        {
            get => receivedBytes;
            set => SetProperty(ref receivedBytes, value);
        }

        /// <summary>Loads the guide (api/guide/getguide); null with HasException when the call failed.</summary>
        public async Task<GuideModel> GetGuide()
        {
            var (status, text) = await CallService(HttpMethod.Get, "api/guide/getguide");
            HasException = status != 200;
            if (HasException)
                return null;
            ReceivedBytes = Encoding.UTF8.GetByteCount(text);
            var guide = JsonBaseConverter.DeserializeObject<GuideModel>(text);
            GuideUrl = guide.GuideUrl;
            return guide;
        }
    }
}
