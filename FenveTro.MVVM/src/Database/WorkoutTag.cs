/*
 * Caches one service tag per row; ToTagResult turns it into a TagResult whose Id is RemoteId, so
 * callers get the service's id, not the local row Id.
 */
using FenveTro.MVVM.Models;
using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>Cached workout category; RemoteId is the service's tag id.</summary>
    public class WorkoutTag : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int RemoteId { get; set; }
        public string Name { get; set; }
        public int Ordinal { get; set; }
        public bool IsActive { get; set; }

        public TagResult ToTagResult()
        {
            return new TagResult { Id = RemoteId, Name = Name, Ordinal = Ordinal, IsActive = IsActive };
        }
    }
}
