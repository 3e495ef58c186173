/*
 * Event payloads for account changes: an updated Profile, or a username with a password.
 */
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;

namespace DortaVan.PCL.EventArgs
{
    public class ActualizarCuentaEventArgs : BaseEventArgs
    {
        public Profile Usuario { get; set; }
    }

    public class ActualizarPasswordEventArgs : BaseEventArgs
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
