using ProSale.ItemClass;
using System;
using Xunit;
using static ProSale.ItemClass.BayGoodes;

namespace ProSale.Tests
{
    public class BayGoodesTests : Isolated
    {
        private static readonly string Yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");

        [Fact]
        public void GetNextIdCountsTodaysHeadsInTheFileTypCreated()
        {
            new Typ().SetConfig("PrintActive", "0");
            Store("HeadFatoraDB",
                new HeadFatora { IdHeade = "1", Day = Today, Total = "1000" },
                new HeadFatora { IdHeade = "2", Day = Today, Total = "1000" },
                new HeadFatora { IdHeade = "1", Day = Yesterday, Total = "1000" });

            Assert.Equal(3, new BayGoodes().GetNextId());
        }

        [Fact]
        public void GetTodayTotalAddsTodaysTotalsWrittenEitherWay()
        {
            Store("HeadFatoraDB",
                new HeadFatora { Day = Today, Total = "12,500 د.ع" },
                new HeadFatora { Day = Today, Total = "2500" },
                new HeadFatora { Day = Today, Total = "abc" },
                new HeadFatora { Day = Yesterday, Total = "99" });

            Assert.Equal("15,000 د.ع", new BayGoodes().GetTodayTotal());
        }
    }
}
