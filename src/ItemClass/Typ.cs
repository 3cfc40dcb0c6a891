using LiteDB;

namespace ProSale.ItemClass
{
    /// <summary>
    /// The program's settings (printing, sign-up and period flags), one row per key in ITM.db.
    /// Each method opens and disposes its own connection, as the other data classes do.
    /// </summary>
    internal class Typ
    {
        private string dbPath = "Filename=C:\\ProSale\\IT\\ITM.db;Password=YOUR_DB_PASSWORD;Connection=shared";

        /// <summary>
        /// The key is the document id, so a key can only have one row.
        /// </summary>
        public class Config
        {
            public string Id { get; set; }
            public string Value { get; set; }
        }

        public string GetConfig(string key, string fallback)
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<Config>("ConfigDB");
                var item = col.FindById(key);
                return item == null ? fallback : item.Value;
            }
        }

        public void SetConfig(string key, string value)
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<Config>("ConfigDB");
                col.Upsert(new Config { Id = key, Value = value });
            }
        }
    }
}
