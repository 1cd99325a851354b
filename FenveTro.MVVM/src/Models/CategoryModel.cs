namespace FenveTro.MVVM.Models
{
    /// <summary>A category of programs, to filter the program selection by.</summary>
    public class CategoryModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
