using LiteDB;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ProSale.ItemClass;

/// <summary>
/// Data access for return invoices. Each method opens its own LiteDatabase on dbPath and reports
/// failures through a MessageBox instead of throwing, so callers never see an exception.
/// </summary>
internal class BackItem
{
    /// <summary>
    /// Header row of a return invoice. Total and Day are stored as strings, so sums parse them and
    /// date filters compare them as text.
    /// </summary>
    private class HeadFatoraBack
    {
        public int Id { get; set; }
        public string Total { get; set; }//اجمالي المبلغ
        public string DayBuy { get; set; }// يوم الشراء
        public string IdHeade { get; set; }//ترقيم الفاتوره
        public string Day { get; set; }// التاريخ
    }
    /// <summary>
    /// Shared connection mode lets this class and the other data classes open the same file, with
    /// the same password, one short-lived connection per call.
    /// </summary>
    public string dbPath = $"Filename=C:\\ProSale\\IT\\ITM.db;Password=YOUR_DB_PASSWORD;Connection=shared";

 
    /// <summary>
    /// Touching the collection is the whole effect; nothing is inserted or returned.
    /// </summary>
    public void CreateBayList()
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatoraBack>("HeadFatoraBackDB", BsonAutoId.Int32);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ: " + ex.Message);
        }
    }

    /// <summary>
    /// Stores the arguments as given, with no parsing or checks; Day must be in yyyy-MM-dd form for
    /// GetNextId and the range report to match it.
    /// </summary>
    public void Inserthead(string total, string daybuy, string datTime, string idhead)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatoraBack>("HeadFatoraBackDB", BsonAutoId.Int32);
                var newHeadFatoraBack = new HeadFatoraBack
                {
                    Total = total,
                    DayBuy = daybuy,
                    Day = datTime,
                    IdHeade = idhead
                };
                col.Insert(newHeadFatoraBack);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء الإدراج: " + ex.Message);
        }
    }

    /// <summary>
    /// The number restarts at 1 each day. Two invoices saved before either is inserted get the same
    /// number, and any failure also yields 1.
    /// </summary>
    public int GetNextId()
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var sales = db.GetCollection<HeadFatoraBack>("HeadFatoraBackDB", BsonAutoId.Int32);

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

    /// <summary>
    /// Matches by substring, so a term of "2024-05" finds every day in that month. A row with a
    /// null Day makes Contains throw, which is reported by the catch.
    /// </summary>
    public void SearchItems(string searchTerm, ListView listView1)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatoraBack>("HeadFatoraBackDB", BsonAutoId.Int32);
                // The whole query runs before the ListView is touched, and the database is closed
                // before the list is shown.
                var results = col.Find(x => x.Day.Contains(searchTerm)).ToList();
                listView1.ItemsSource = results;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء البحث: " + ex.Message);
        }
    }

    /// <summary>
    /// Both filters are substrings: number "1" also matches 10, 11 and 21.
    /// </summary>
    public void SearchItemBack(string searchTerm, string namber, ListView listView1)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatoraBack>("HeadFatoraBackDB", BsonAutoId.Int32);
                // The Where runs in memory after the database query on IdHeade.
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
    /// Between compares strings, so it is inclusive and only correct when both bounds and stored
    /// days share the zero-padded yyyy-MM-dd form.
    /// </summary>
    public void GetMonthlyReport(string fromDate, string toDate, ListView listView1)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatoraBack>("HeadFatoraBackDB", BsonAutoId.Int32);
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
    /// Contains rather than equality, so a Day holding a time after the date still counts for
    /// today.
    /// </summary>
    public int GetTodayReturnCount()
    {
        try
        {
            string todayDate = DateTime.Now.ToString("yyyy-MM-dd");

            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatoraBack>("HeadFatoraBackDB", BsonAutoId.Int32);
                var results = col.Find(x => x.Day != null && x.Day.Contains(todayDate)).ToList();
                int count = results.Count();
                return count;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("خطأ أثناء حساب عدد المرتجع اليومي: " + ex.Message);
            return 0;
        }
    }
    /// <summary>
    /// Totals that fail to parse, such as text with a currency suffix, add nothing, so the sum can
    /// be lower than what is displayed.
    /// </summary>
    public decimal GetTodayReturnTotalSum()
    {
        try
        {
            string todayDate = DateTime.Now.ToString("yyyy-MM-dd");

            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<HeadFatoraBack>("HeadFatoraBackDB", BsonAutoId.Int32);
                var results = col.Find(x => x.Day != null && x.Day.Contains(todayDate)).ToList();

                decimal totalSum = 0;
                foreach (var item in results)
                {
                    if (decimal.TryParse(item.Total, out decimal value))
                    {
                        totalSum += value;
                    }
                }
                return totalSum;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("خطأ أثناء حساب مجموع مبالغ المرتجع اليومي: " + ex.Message);
            return 0;
        }
    }

    // ==================================================================

    private class ItemGoodBack
    {
        public int Id { get; set; }
        public string NameItem { get; set; }
        public string Quaintity { get; set; }//العدد
        public string Priece { get; set; }//سعر المفرد 
        public string TotalItem { get; set; }//اجمالي الاصناف
        public string IdHead { get; set; }
        public string DayItem { get; set; }
    }


    /// <summary>
    /// Touching the collection is the whole effect; nothing is inserted or returned.
    /// </summary>
    public void CreateBayItem()
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<ItemGoodBack>("ItemGoodBackDB", BsonAutoId.Int32);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ: " + ex.Message);
        }
    }

    /// <summary>
    /// Quantity, price and total are stored as text exactly as passed.
    /// </summary>
    public void InserItemGood(string name, string quo, string priece,
         string total, string idhead, string day)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<ItemGoodBack>("ItemGoodBackDB", BsonAutoId.Int32);
                var newItem = new ItemGoodBack
                {
                    NameItem = name,
                    Quaintity = quo,
                    Priece = priece,
                    TotalItem = total,
                    IdHead = idhead,
                    DayItem = day
                };
                col.Insert(newItem);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("حدث خطأ أثناء الإدراج: " + ex.Message);
        }
    }

    /// <summary>
    /// A null IdHead or DayItem on any row throws, and the catch reports it.
    /// </summary>
    public void SearchGoodes(string searchTerm, string day, ListView listView1)
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<ItemGoodBack>("ItemGoodBackDB", BsonAutoId.Int32);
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
    /// Uses the unpadded yyyy-M-d format, for example 2026-3-7, and exact equality, so it only
    /// counts items stored in that same form.
    /// </summary>
    public int GetTodayInvoicesCount()
    {
        try
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var sales = db.GetCollection<ItemGoodBack>("ItemGoodBackDB", BsonAutoId.Int32);

                // نأخذ التاريخ اليومي بصيغة 2026-3-7
                string today = DateTime.Now.ToString("yyyy-M-d");

                // عد الفواتير اليوم فقط
                int countToday = sales.Count(x => x.DayItem == today);

                return countToday;
            }
        }
        catch
        {
            return 0;
        }
    }
}
