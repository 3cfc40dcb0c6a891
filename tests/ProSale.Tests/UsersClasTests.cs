using LiteDB;
using ProSale.ItemClass;
using Xunit;

namespace ProSale.Tests
{
    public class UsersClasTests : Isolated
    {
        [Fact]
        public void FirestinStoresTheAnnouncedAccountOnce()
        {
            var users = new UsersClas();
            users.firestin();
            users.firestin();

            using (var db = new LiteDatabase(Db))
            {
                var account = Assert.Single(db.GetCollection<UsersClas.log>("UsersDB").FindAll());
                Assert.Equal("1", account.Username);
                Assert.Equal("1", account.Password);
                Assert.Equal("admin", account.Role);
            }
        }
    }
}
