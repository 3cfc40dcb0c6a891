using LiteDB;
using ProSale.BunifyClass;
using ProSale.Formes;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ProSale.ItemClass;

/// <summary>
/// Data access for sale invoices and their line items, with the same connection and error pattern
/// as BackItem.
/// </summary>
internal class BayGoodes
{
    public class HeadFatora
    {
        public int Id { get; set; }
        public string Total { get; set; }//اجمالي المبلغ
        public string Discaont { get; set; }// خصم التاجر 
        public string IdHeade { get; set; }//ترقيم الفاتوره
        public string Day { get; set; }// التاريخ
        public string Monthe { get; set; }// الشهر
        public string BayPrice { get; set; }// سعر الشراء
    }
    /// <summary>
    /// Same file and password as every data class of the program.
    /// </summary>
    private string dbPath = $"Filename=C:\\ProSale\\IT\\ITM.db;Password=YOUR_DB_PASSWORD;Connection=shared";

    public void CreateBayList()
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatora>("HeadFatoraDB", BsonAutoId.Int32);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ: " + ex.Message);
        }
    }

    /// <summary>
    /// Groups this month's invoices by exact Day string, so a day stored with an extra time part
    /// becomes its own bar. Days with no sales get no entry.
    /// </summary>
    public void LoadMonthlySalesChart()
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var sales = db.GetCollection<HeadFatora>("HeadFatoraDB", BsonAutoId.Int32);
                // A prefix of yyyy-MM, for example 2026-03, matches every zero-padded yyyy-MM-dd
                // day in that month.
                string currentMonth = DateTime.Now.ToString("yyyy-MM");

                // تجميع حسب التاريخ
                var monthlySales = sales.FindAll()
                                        .Where(f => !string.IsNullOrEmpty(f.Day) && f.Day.StartsWith(currentMonth))
                                        .GroupBy(f => f.Day)
                                        .Select(g => (
                                            Day: g.Key,
                                            Total: g.Sum(f =>
                                            {
                                                // A total that cannot be parsed counts as 0, so one
                                                // bad row does not fail the chart.
                                                if (decimal.TryParse(f.Total, out decimal val))
                                                    return val;
                                                return 0;
                                            })
                                        ))
                                        .ToList();

                // A new chart is added each call, so earlier charts stay in the grid.
                var chart = new MonthlyChart();
                Home2.Instance.gridContent.Children.Add(chart);
                chart.LoadChartDataRange(monthlySales);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء تحميل المخطط: " + ex.Message);
        }
    }


    /// <summary>
    /// Monthe is never set here, so it stays null on inserted rows.
    /// </summary>
    public void Inserthead(string total, string dis,
           string datTime, string idhead, string bay)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatora>("HeadFatoraDB", BsonAutoId.Int32);
                var newHeadFatora = new HeadFatora
                {
                    Total = total,
                    Discaont = dis,
                    Day = datTime,
                    IdHeade = idhead,
                    BayPrice = bay
                };
                col.Insert(newHeadFatora);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء الإدراج: " + ex.Message);
        }
    }

    /// <summary>
    /// Counts only today's exact yyyy-MM-dd rows. Rows saved with another date form are not
    /// counted, which can repeat a number.
    /// </summary>
    public int GetNextId()
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var sales = db.GetCollection<HeadFatora>("HeadFatoraDB", BsonAutoId.Int32);

                // نأخذ التاريخ اليومي
                string today = DateTime.Now.ToString("yyyy-MM-dd");

                // نحسب عدد الفواتير اليوم فقط
                int countToday = sales.Count(x => x.Day == today);

                // الرقم الجديد = العدد + 1
                return countToday + 1;
            }
        }
        catch
        {
            return 1;
        }
    }

    public void SearchItems(string searchTerm, ListView listView1)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatora>("HeadFatoraDB", BsonAutoId.Int32);
                var results = col.Find(x => x.Day.Contains(searchTerm)).ToList();
                listView1.ItemsSource = results;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء البحث: " + ex.Message);
        }
    }

    public void SearchItemBack(string searchTerm, string namber, ListView listView1)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatora>("HeadFatoraDB", BsonAutoId.Int32);
                var results = col.Find(x => x.IdHeade.Contains(namber)).Where(m => m.Day.Contains(searchTerm)).ToList();
                listView1.ItemsSource = results;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء البحث: " + ex.Message);
        }
    }

    /// <summary>
    /// This is an inclusive string range; it only works for zero-padded yyyy-MM-dd values.
    /// </summary>
    public void GetMonthlyReport(string fromDate, string toDate, ListView listView1)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatora>("HeadFatoraDB", BsonAutoId.Int32);
                var results = col.Find(
                    Query.Between("Day", fromDate, toDate)
                ).ToList();

                listView1.ItemsSource = results;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء جلب الكشف: " + ex.Message);
        }
    }

    /// <summary>
    /// Strips the currency suffix and thousands commas before parsing, for example "12,500 د.ع"
    /// becomes 12500. Unparsable totals are skipped.
    /// </summary>
    public String GetTodayTotal()
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var sales = db.GetCollection<HeadFatora>("HeadFatoraDB", BsonAutoId.Int32);
                string today = DateTime.Now.ToString("yyyy-MM-dd");
                var todaySales = sales.Find(x => x.Day == today);
                decimal total = 0;
                foreach (var sale in todaySales)
                {
                    // A null Total throws here, and the catch then returns zero for the whole day.
                    string totalStr = sale.Total.Replace(" د.ع", "").Replace(",", "").Trim();
                    if (decimal.TryParse(totalStr, out decimal value))
                        total += value;
                }
                // The "#,0" format groups thousands and drops decimals: 12500.75 becomes "12,501
                // د.ع".
                return total.ToString("#,0") + " د.ع";
            }
        }
        catch
        {
            return "0 د.ع";
        }
    }

    // ==================================================================

    public class ItemGood
    {
        public int Id { get; set; }
        public string NameItem { get; set; }
        public string Quaintity { get; set; }//العدد
        public string Priece { get; set; }//سعر المفرد 
        public string TotalItem { get; set; }//اجمالي الاصناف
        public string IdHead { get; set; }
        public string DayItem { get; set; }
        /// <summary>
        /// Purchase price copied at sale time, so later price changes do not alter past rows.
        /// </summary>
        public string BuyPriceAtSale { get; set; }
    }


    public void CreateBayItem()
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<ItemGood>("ItemGoodDB", BsonAutoId.Int32);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ: " + ex.Message);
        }
    }

    public void InserItemGood(string name, string quo, string priece,
         string total, string idhead, string day, string buyPrice)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<ItemGood>("ItemGoodDB", BsonAutoId.Int32);
                var newItem = new ItemGood
                {
                    NameItem = name,
                    Quaintity = quo,
                    Priece = priece,
                    TotalItem = total,
                    IdHead = idhead,
                    DayItem = day,
                    BuyPriceAtSale = buyPrice
                };
                col.Insert(newItem);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء الإدراج: " + ex.Message);
        }
    }

    public void SearchGoodes(string searchTerm, string day, ListView listView1)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<ItemGood>("ItemGoodDB", BsonAutoId.Int32);
                var results = col.Find(x => x.IdHead.Contains(searchTerm) && x.DayItem.Contains(day)).ToList();
                listView1.ItemsSource = results;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء البحث: " + ex.Message);
        }
    }

    /// <summary>
    /// Loads every line item with no filter; the whole collection is held in memory.
    /// </summary>
    public void SearchGoodesAll(ListView listView1)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<ItemGood>("ItemGoodDB", BsonAutoId.Int32);
                var results = col.FindAll().ToList();
                listView1.ItemsSource = results;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء البحث: " + ex.Message);
        }
    }
}
