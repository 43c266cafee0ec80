using System;

namespace TelreRen.Contracts.General
{
    public interface ISessionService
    {
        /// <summary>
        /// Raised by ExpireSession so that listeners can act, for example by navigating to login.
        /// </summary>
        event EventHandler OnSessionExpired;

        void ExpireSession();
    }
}
