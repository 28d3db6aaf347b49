/*
 * Fills {{key}} placeholders in the body from the tokens, then writes the message as a file into
 * the folder that the MailPickupDirectory app setting names, mapped to a server path.
 */
using LANRENEX.Services.Interfaces;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Mail;
using System.Web.Hosting;

namespace LANRENEX.Services
{
    public class EmailService : IEmailService
    {
        public void Send(string to, string subject, string body, Dictionary<string, string> tokens)
        {
            // With tokens {code: 42}, "Use {{code}}" becomes "Use 42"; a placeholder with no
            // matching token stays as written.
            foreach (var token in tokens)
                body = body.Replace("{{" + token.Key + "}}", token.Value);

            // Mono ignores <mailSettings>, so delivery is set here.
            var pickup = HostingEnvironment.MapPath(ConfigurationManager.AppSettings["MailPickupDirectory"]);
            using (var client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = pickup })
                client.Send("noreply@portal.example", to, subject, body);
        }
    }
}
