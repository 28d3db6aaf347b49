using System.Collections.Generic;

namespace LANRENEX.Services.Interfaces
{
    /// <summary>
    /// Callers pass a body with {{key}} markers and a tokens map keyed by those names.
    /// </summary>
    public interface IEmailService
    {
        void Send(string to, string subject, string body, Dictionary<string,string> tokens);
    }
}
