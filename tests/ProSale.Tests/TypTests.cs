using LiteDB;
using ProSale.ItemClass;
using Xunit;

namespace ProSale.Tests
{
    public class TypTests : Isolated
    {
        [Fact]
        public void GetConfigGivesTheFallbackUntilSetThenTheLastValueInOneRow()
        {
            var typ = new Typ();
            Assert.Equal("0", typ.GetConfig("PrintActive", "0"));

            typ.SetConfig("PrintActive", "1");
            Assert.Equal("1", typ.GetConfig("PrintActive", "0"));

            typ.SetConfig("PrintActive", "0");
            Assert.Equal("0", typ.GetConfig("PrintActive", "1"));
            using (var db = new LiteDatabase(Db))
            {
                Assert.Equal(1, db.GetCollection<Typ.Config>("ConfigDB").Count());
            }
        }
    }
}
