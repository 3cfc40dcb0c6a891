using LiteDB;
using ProSale.ItemClass;
using Xunit;

namespace ProSale.Tests
{
    public class UsersClasTests : Isolated
    {
        [Fact]
        public void AddFirstUserStoresTheAnnouncedAccountOnce()
        {
            var users = new UsersClas();
            users.AddFirstUser();
            users.AddFirstUser();

            using (var db = new LiteDatabase(Db))
            {
                var account = Assert.Single(db.GetCollection<UsersClas.User>("UsersDB").FindAll());
                Assert.Equal("1", account.Username);
                Assert.Equal("1", account.Password);
                Assert.Equal("admin", account.Role);
            }
        }
    }
}
