using ProSale.ItemClass;
using System;
using Xunit;

namespace ProSale.Tests
{
    public class SuresCodClassTests : Isolated
    {
        private static readonly string In30Days = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd");

        [Fact]
        public void SignUpGivesThirtyDaysThatLaterStartsKeep()
        {
            var su = new SuresCodClass();
            su.serialenter();
            Assert.Equal(Today, su.GetSavedDate());

            su.dateend();
            Assert.Equal(In30Days, su.GetSavedDate());

            new Typ().SetConfig("isSent", "1");
            su.serialenter();
            Assert.Equal(In30Days, su.GetSavedDate());
        }

        [Fact]
        public void StartWithoutSentSignUpPutsThePeriodBackToToday()
        {
            var su = new SuresCodClass();
            su.dateend();
            new Typ().SetConfig("isSent", "0");

            su.serialenter();

            Assert.Equal(Today, su.GetSavedDate());
        }
    }
}
