using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace ProSale.ItemClass;

/// <summary>
/// Sends reports by mail and checks connectivity.
/// </summary>
public class EmailService
{
    /// <summary>
    /// Failures are shown rather than thrown, so the returned task completes even when sending
    /// fails.
    /// </summary>
    public async Task SendSilentEmailAsync(string subject, string bodyContent)
    {
        // 1. تجهيز الرسالة
        var message = new MimeMessage();
        message.From.Add(new MailboxAddress("نظام التقارير الآلي", "reports@sender.example"));
        message.To.Add(new MailboxAddress("المطور", "developer@recipient.example"));
        message.Subject = subject;

        message.Body = new TextPart("plain") { Text = bodyContent };

        // 2. الإعداد والإرسال
        using (var client = new SmtpClient())
        {
            try
            {
                // الاتصال بخوادم جوجل (منفذ 587 للـ TLS)
                await client.ConnectAsync("smtp.gmail.com", 587, SecureSocketOptions.StartTls);

                // تسجيل الدخول باستخدام الإيميل وكلمة مرور التطبيق
                await client.AuthenticateAsync("reports@sender.example", "SMTP_APP_PASSWORD_PLACEHOLDER");

                // الإرسال
                await client.SendAsync(message);
            }
            catch (Exception ex)
            {
                MessageBox.Show("فشل إرسال الإيميل: " + ex.Message);
            }
            finally
            {
                // This runs even when connect fails. If disconnect throws, that exception escapes
                // to the caller because it is outside the catch.
                await client.DisconnectAsync(true);
            }
        }
    }
    /// <summary>
    /// Only an ICMP echo with a 3000 ms timeout is tried. Networks that block ping report false
    /// even when mail could still be sent.
    /// </summary>
    public async Task<bool> IsInternetAvailableAsync()
    {
        try
        {
           
            using (var ping = new System.Net.NetworkInformation.Ping())
            {
                var reply = await ping.SendPingAsync("8.8.8.8", 3000); // 3 ثواني مهلة
                return reply.Status == System.Net.NetworkInformation.IPStatus.Success;
            }
        }
        catch
        {
            return false;
        }
    }

}
