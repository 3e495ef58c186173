using Android.App;
using Android.Content.PM;

namespace DortaVanCliente.Droid.Home
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : BaseActivity
    {
    }
}
