using Android.App;
using Android.Content.PM;

namespace DortaVanCliente.Droid.MiPerfil
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PerfilEditarActivity : BaseActivity
    {
    }
}
