using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DortaVanCliente.Droid.Util
{
    /// <summary>
    /// The credentials of the last sign-in, used to sign in again at start.
    /// </summary>
    public static class SecureStorageHelper
    {
        const string UsernameKey = "username";
        const string PasswordKey = "password";

        public static Task<string> GetUsernameAsync() => SecureStorage.GetAsync(UsernameKey);

        public static Task<string> GetPasswordAsync() => SecureStorage.GetAsync(PasswordKey);

        public static async Task SetCredentialsAsync(string username, string password)
        {
            await SecureStorage.SetAsync(UsernameKey, username);
            await SecureStorage.SetAsync(PasswordKey, password);
        }
    }
}
