using LiteDB;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ProSale.ItemClass
{
    /// <summary>
    /// Each method opens and disposes its own database connection. Shared connection mode lets
    /// several instances use the file.
    /// </summary>
    internal class AgelClass
    {
        private string dbPath = "Filename=C:\\ProSale\\IT\\ITM.db;Password=YOUR_DB_PASSWORD;Connection=shared";

        /// <summary>
        /// Price and day are stored as text, so any sorting or comparison on them is textual, not
        /// numeric or chronological.
        /// </summary>
        public class Agel
        {
            public int Id { get; set; }
            public string NameAgel { get; set; }
            public string PhoneAgel { get; set; }
            public string TotalPriceAgel { get; set; }
            public string DayAgel { get; set; }
        }

        public void CreateBayList()
        {
            try
            {

                using (var db = new LiteDatabase(dbPath))
                {

                    var col = db.GetCollection<Agel>("AgelDB", BsonAutoId.ObjectId);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ: " + ex.Message);
            }
        }
        public void InsertAgel(string nameagel,  string phoneagel, string totalPrice,string datTime)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Agel>("AgelDB", BsonAutoId.ObjectId);
                    var item = new Agel
                    {
                        NameAgel = nameagel,
                        PhoneAgel = phoneagel,
                        TotalPriceAgel = totalPrice,
                        DayAgel = datTime,

                    };
                    col.Insert(item);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء الإدراج: " + ex.Message);
            }
        }
        public void UpdateItem(int id,string nameagel,  string phoneagel, string totalPrice, string datTime)
        {
            try
            {

                    using (var db = new LiteDatabase(dbPath))
                    {

                     var col = db.GetCollection<Agel>("AgelDB", BsonAutoId.ObjectId);
                     var item = col.FindById(id);
                    // An id with no matching record is silently ignored.
                    if (item != null)
                    {
                        item.NameAgel = nameagel;
                        item.PhoneAgel = phoneagel;
                        item.TotalPriceAgel = totalPrice;
                        item.DayAgel = datTime;
                        col.Update(item);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء التحديث: " + ex.Message);
            }
        }
        public void DeleteItem(int id)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Agel>("AgelDB", BsonAutoId.ObjectId);
                    // Deleting an id that doesn't exist raises no error.
                    col.Delete(id); 
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء الحذف: " + ex.Message);
            }
        }
        public void SearchItems(string searchTerm, System.Windows.Controls.ListView listView1)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Agel>("AgelDB", BsonAutoId.ObjectId);
                    // The match is a substring Contains on name or phone, case-sensitive as
                    // string.Contains is.
                    var results = col.Find(x =>
                        x.NameAgel.Contains(searchTerm) ||
                        x.PhoneAgel.Contains(searchTerm))
                        .ToList();

                    listView1.ItemsSource = results;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء البحث: " + ex.Message);
            }
        }
        public void selectAllAgel(System.Windows.Controls.ListView listView1)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<Agel>("AgelDB", BsonAutoId.ObjectId);
                    var items = col
                        .FindAll()
                        .ToList();

                    listView1.ItemsSource = items;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }

    }
}
