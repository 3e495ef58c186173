using Android.App;
using Android.Content.PM;

namespace DortaVanCliente.Droid.Login
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginHomeActivity : BaseActivity
    {
    }
}
