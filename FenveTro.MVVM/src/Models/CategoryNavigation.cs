namespace FenveTro.MVVM.Models
{
    /// <summary>Parameter of the category editor: the categories as JSON and whose order they are (a UserTagOrderFor value).</summary>
    public class CategoryNavigation
    {
        public string STags { get; set; }
        public int UserTagOrderFor { get; set; }
    }
}
