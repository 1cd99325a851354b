/*
 * Checks DatabaseService's insert-or-update, filtered reads and filtered deletes against a
 * database in a fresh temp folder for each test. The constructor points the static
 * DatabaseService.DatabaseFolder at that folder before it creates the service. Dispose clears the
 * static and deletes the folder, so each xUnit test instance starts with an empty store.
 */
using System;
using System.IO;
using FenveTro.MVVM.Database;
using Xunit;

namespace FenveTro.Tests
{
    public class DatabaseServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so a new GUID here gives each test its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fenvetro-db-" + Guid.NewGuid().ToString("N"));
        private readonly DatabaseService db;

        public DatabaseServiceTests()
        {
            // The static is assigned before the service is constructed, so the new DatabaseService
            // is made while it names this test's folder.
            DatabaseService.DatabaseFolder = folder;
            db = new DatabaseService();
        }

        public void Dispose()
        {
            // The static is cleared before the folder and its database files are removed
            // recursively.
            DatabaseService.DatabaseFolder = null;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void InsertUpdateItem_inserts_a_new_row_then_updates_it()
        {
            var tag = new ETag { WorkoutTag = "v1" };
            var id = db.InsertUpdateItem(tag);
            tag.WorkoutTag = "v2";
            db.InsertUpdateItem(tag);

            // The first call inserts and returns a positive id, and the second call updates that
            // same row, so there is one row holding "v2".
            Assert.True(id > 0);
            Assert.Equal(1, db.Count<ETag>());
            Assert.Equal("v2", db.GetItem<ETag>(x => x.Id == id).WorkoutTag);
        }

        [Fact]
        public void InsertUpdateItem_inserts_a_row_with_an_unknown_id_under_that_id()
        {
            db.InsertUpdateItem(new DefaultPoints { Id = 7, Name = "workout", Points = 10 });

            Assert.Equal(10, db.GetItem<DefaultPoints>(x => x.Id == 7).Points);
        }

        [Fact]
        public void GetItems_and_DeleteItems_filter_by_the_predicate()
        {
            db.InsertUpdateItem(new DownloadedContent { RemoteId = 1, IsWorkoutVideo = true, FavoriteForUser = true });
            db.InsertUpdateItem(new DownloadedContent { RemoteId = 2, IsWorkoutVideo = true });
            db.InsertUpdateItem(new DownloadedContent { RemoteId = 3 });

            Assert.Equal(2, db.GetItems<DownloadedContent>(dc => dc.IsWorkoutVideo).Count);
            Assert.Single(db.GetItems<DownloadedContent>(dc => dc.IsWorkoutVideo && dc.FavoriteForUser));

            db.DeleteItems<DownloadedContent>(dc => dc.IsWorkoutVideo);
            // Rows 1 and 2 are workout videos and are deleted, so only RemoteId 3 is left for the
            // GetItem call without a predicate.
            Assert.Equal(3, db.GetItem<DownloadedContent>().RemoteId);
        }
    }
}
