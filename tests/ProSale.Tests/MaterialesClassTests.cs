using ProSale.ItemClass;
using Xunit;
using static ProSale.ItemClass.MaterialesClass;

namespace ProSale.Tests
{
    public class MaterialesClassTests : Isolated
    {
        [Fact]
        public void LowStockCountsItemsBelowAndAtTheirLimitOnly()
        {
            Store("MaterialesDB",
                new Materialesitem { NameItem = "below", Quoantity = "3", Limty = "5" },
                new Materialesitem { NameItem = "at", Quoantity = "5", Limty = "5" },
                new Materialesitem { NameItem = "above", Quoantity = "6", Limty = "5" });

            Assert.Equal(2, new MaterialesClass().GetItemsAtOrBelowLimitCount());
        }

        [Fact]
        public void LabelReadsFindItemsByTheirWholeName()
        {
            Store("MaterialesDB",
                new Materialesitem { NameItem = "شاي", Barcod = "12345678901", Sale = "1,500" },
                new Materialesitem { NameItem = "سكر", Barcod = "22222222222" },
                new Materialesitem { NameItem = null, Barcod = "33333333333" });
            var materiales = new MaterialesClass();

            Assert.Equal(new[] { "شاي", "سكر" }, materiales.GetItemNames());
            Assert.Equal("12345678901", materiales.GetItemByName("شاي").Barcod);
            Assert.Null(materiales.GetItemByName("شا"));
        }
    }
}
