using Android.App;
using Android.Content.PM;

namespace DortaVanCliente.Droid.MisUbicaciones
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class EditarUbicacionActivity : BaseActivity
    {
    }
}
