/*
 * Base for every type IDatabaseService stores: it carries an integer Id.
 */
namespace FenveTro.MVVM.Database
{
    public interface IDatabaseModel
    {
        int Id { get; set; }
    }
}
