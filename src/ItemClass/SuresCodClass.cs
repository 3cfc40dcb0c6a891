using System;
using System.IO;
using System.Threading.Tasks;

namespace ProSale.ItemClass
{
    /// <summary>
    /// The registration period checked at start. The saved date is the last day the program may
    /// run; MainWindow closes it for good once today is past that date.
    /// </summary>
    internal class SuresCodClass
    {
        Typ typ = new Typ();
        EmailService email = new EmailService();

        /// <summary>
        /// The folders of the database and of the receipt logo; CreateDirectory leaves existing
        /// ones alone.
        /// </summary>
        public void crearFile()
        {
            Directory.CreateDirectory("C:\\ProSale\\IT");
            Directory.CreateDirectory("C:\\ProSale\\Photo");
        }

        /// <summary>
        /// Until the sign-up is sent the saved date is today, so an unregistered copy gets as far
        /// as the sign-up window and no further.
        /// </summary>
        public void serialenter()
        {
            if (typ.GetConfig("isSent", "0") != "1")
            {
                typ.SetConfig("DateEnd", DateTime.Now.ToString("yyyy-MM-dd"));
            }
        }

        public string GetSavedDate()
        {
            return typ.GetConfig("DateEnd", DateTime.Now.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// A sign-up gives 30 days from today.
        /// </summary>
        public void dateend()
        {
            typ.SetConfig("DateEnd", DateTime.Now.AddDays(30).ToString("yyyy-MM-dd"));
        }

        public Task<bool> IsInternetAvailableAsync()
        {
            return email.IsInternetAvailableAsync();
        }

        public async Task SendDataAsync(string name, string phone)
        {
            string body = "الاسم: " + name + "\nالهاتف: " + phone + "\nنهاية الفترة: " + GetSavedDate();
            await email.SendSilentEmailAsync("تسجيل جديد", body);
        }
    }
}
