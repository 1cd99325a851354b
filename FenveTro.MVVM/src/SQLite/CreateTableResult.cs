/*
 * Outcome of creating a table: Created, 0, or Migrated, 1.
 */
namespace SQLite
{
    public enum CreateTableResult
    {
        Created,
        Migrated
    }
}
