using LiteDB;
using ProSale.ItemClass;
using Xunit;

namespace ProSale.Tests
{
    public class BackItemTests : Isolated
    {
        [Fact]
        public void GetNextIdCountsTodaysReturnHeads()
        {
            Store("HeadFatoraBackDB",
                new BsonDocument { ["IdHeade"] = "1", ["Day"] = Today },
                new BsonDocument { ["IdHeade"] = "1", ["Day"] = "2020-01-01" });

            Assert.Equal(2, new BackItem().GetNextId());
        }
    }
}
