namespace FenveTro.MVVM.Models
{
    /// <summary>Display scale of a list, in percent.</summary>
    public class Scaling
    {
        public Scaling(int percent)
        {
            Percent = percent;
        }

        public int Percent { get; }
    }
}
