/*
 * Login outcome payload: the method and credentials used, plus the Profile that the login reply
 * returned.
 */
using DortaVan.PCL.Helpers;
using DortaVan.PCL.Models.Auth;

namespace DortaVan.PCL.EventArgs
{
    public class LoginEventArgs : BaseEventArgs
    {
        public AuthMethods Method { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public Profile Usuario { get; set; }

        public bool? Alternate { get; set; }
    }
}
