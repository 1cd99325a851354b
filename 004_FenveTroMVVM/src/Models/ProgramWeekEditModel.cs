namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/userprograms/alterprogramweeklatest: the saved week.</summary>
    public class ProgramWeekEditModel
    {
    }
}
