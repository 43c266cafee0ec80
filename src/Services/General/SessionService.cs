using System;
using TelreRen.Contracts.General;

namespace TelreRen.Services.General
{
    /// <summary>
    /// One per app (register it as a singleton), so every listener hears the expiry raised by any
    /// data service.
    /// </summary>
    public class SessionService : ISessionService
    {
        public event EventHandler OnSessionExpired;

        public void ExpireSession()
        {
            OnSessionExpired?.Invoke(this, EventArgs.Empty);
        }
    }
}
