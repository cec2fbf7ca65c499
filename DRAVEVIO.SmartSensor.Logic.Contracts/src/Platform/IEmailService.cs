/*
 * Sends one email to several addresses, with a subject, a body and a single attachment path.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IEmailService
    {
        void SendEmail(IEnumerable<string> emailAddresses, string subject, string message, string attachmentPath);
    }
}
