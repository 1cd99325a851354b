/*
 * Carries a profile picture as a raw byte array.
 */
namespace FenveTro.MVVM.Models
{
    public class ProfilePictureResult
    {
        public byte[] ProfilePic { get; set; }
    }
}
