using Android.App;
using Android.Content.PM;

namespace DortaVanCliente.Droid.FormaPago.Tarjeta
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormaPagoAgregarActivity : BaseActivity
    {
    }
}
