using LiteDB;
using System;
using System.IO;
using Xunit;

// Every test works in its own folder, and the working folder belongs to the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProSale.Tests
{
    /// <summary>
    /// Runs each test in a new empty working folder, where the program's database path
    /// C:\ProSale\IT\ITM.db is one relative file name.
    /// </summary>
    public abstract class Isolated : IDisposable
    {
        public const string Db = "Filename=C:\\ProSale\\IT\\ITM.db;Password=YOUR_DB_PASSWORD;Connection=shared";
        public static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");
        private readonly string previous = Directory.GetCurrentDirectory();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prosale-" + Guid.NewGuid().ToString("N"));

        protected Isolated()
        {
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
        }

        /// <summary>
        /// Stores documents as the screens would, in the program's file and password.
        /// </summary>
        protected static void Store<T>(string collection, params T[] rows)
        {
            using (var db = new LiteDatabase(Db))
            {
                db.GetCollection<T>(collection, BsonAutoId.Int32).InsertBulk(rows);
            }
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(folder, true);
        }
    }
}
