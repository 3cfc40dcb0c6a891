using LiteDB;
using ProSale.BunifyClass;
using ProSale.Formes;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ProSale.ItemClass
{
    /// <summary>
    /// The program's users. Each method opens and disposes its own database connection.
    /// </summary>
    internal class UsersClas
    {
        private string dbPath = "Filename=C:\\ProSale\\IT\\ITM.db;Password=YOUR_DB_PASSWORD;Connection=shared";

        public class User
        {
            public int Id { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public string Role { get; set; }
        }

        /// <summary>
        /// With no user stored, stores the account that the sign-up message gives the new user.
        /// </summary>
        public void AddFirstUser()
        {
            using (var db = new LiteDatabase(dbPath))
            {
                var col = db.GetCollection<User>("UsersDB", BsonAutoId.Int32);
                if (col.Count() == 0)
                {
                    col.Insert(new User { Username = "1", Password = "1", Role = "admin" });
                }
            }
        }

        public void Login(string name, string password)
        {
            User user = null;
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<User>("UsersDB", BsonAutoId.Int32);
                    user = col.FindOne(x => x.Username == name && x.Password == password);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء تسجيل الدخول: " + ex.Message);
                return;
            }
            if (user != null)
            {
                Home home = new Home();
                home.Show();
                LogIn.Instance.Close();
            }
            else
            {
                CustomSnackbar.ShowMessage("اسم المستخدم أو كلمة المرور غير صحيحة", Brushes.Red);
            }
        }

        public void Insert(string name, string password, string role)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<User>("UsersDB", BsonAutoId.Int32);
                    col.Insert(new User { Username = name, Password = password, Role = role });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء الإدراج: " + ex.Message);
            }
        }

        public void UpdateItem(int id, string name, string password, string role)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<User>("UsersDB", BsonAutoId.Int32);
                    var item = col.FindById(id);
                    if (item != null)
                    {
                        item.Username = name;
                        item.Password = password;
                        item.Role = role;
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
                    var col = db.GetCollection<User>("UsersDB", BsonAutoId.Int32);
                    col.Delete(id);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء الحذف: " + ex.Message);
            }
        }

        public void selectAll(ListView listView1)
        {
            try
            {
                using (var db = new LiteDatabase(dbPath))
                {
                    var col = db.GetCollection<User>("UsersDB", BsonAutoId.Int32);
                    listView1.ItemsSource = col.FindAll().ToList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء جلب البيانات: " + ex.Message);
            }
        }
    }
}
