/*
 * Pairs a picture's raw bytes with a timestamp that is also held as bytes.
 */
namespace FenveTro.MVVM.Models
{
    public class PictureContent
    {
        public byte[] Content { get; set; }
        public byte[] Timestamp { get; set; }
    }
}
