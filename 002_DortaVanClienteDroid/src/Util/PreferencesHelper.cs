/*
 * Stores two ints in one private preferences file, which every access opens again through
 * GetSharedPreferences. The login method is stored as its enum's integer value.
 */
using Android.App;
using Android.Content;
using DortaVan.PCL.Models.Auth;

namespace DortaVanCliente.Droid.Util
{
    /// <summary>
    /// The saved login method and API number, kept in the app's preferences file so they survive
    /// a restart.
    /// </summary>
    public static class PreferencesHelper
    {
        const string PreferencesName = "com.dortavan.cliente.APP_PREFERENCES";
        const string LoginMethodKey = "login_method";
        const string UrlNumberKey = "url_number";

        static ISharedPreferences Preferences => Application.Context.GetSharedPreferences(PreferencesName, FileCreationMode.Private);

        public static AuthMethods GetSavedLoginMethod()
        {
            // NotLogged is returned when nothing was saved. A stored int that matches no member
            // still casts without error to an unnamed value.
            return (AuthMethods)Preferences.GetInt(LoginMethodKey, (int)AuthMethods.NotLogged);
        }

        public static void SetSavedLoginMethod(AuthMethods method)
        {
            // Apply updates the in-memory values at once and writes to disk in the background, so
            // a read right after already sees the new value.
            Preferences.Edit().PutInt(LoginMethodKey, (int)method).Apply();
        }

        public static int GetSavedUrlNumber()
        {
            // 0 when no number was saved.
            return Preferences.GetInt(UrlNumberKey, 0);
        }

        public static void SetSavedUrlNumber(int urlNumber)
        {
            Preferences.Edit().PutInt(UrlNumberKey, urlNumber).Apply();
        }
    }
}
