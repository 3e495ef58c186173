namespace DortaVanCliente.Droid.MisUbicaciones
{
    using System.Threading.Tasks;
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using DortaVan.PCL.Models.Ubicaciones;
    using DortaVan.PCL.ViewModels;

    /// <summary>
    /// The add form filled from the saved address at the "positionClienteDireccion" extra; saving
    /// updates that address and returns Result.Ok.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class EditarUbicacionActivity : AgregarUbicacionActivity
    {
        private DireccionCliente _direccionCliente;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _direccionCliente = UbicacionViewModel.Instance.clienteDirecciones[Intent.GetIntExtra("positionClienteDireccion", 0)];
            ToolbarTitle = _direccionCliente.Titulo;
            // Chosen first, so showing the saved address does not look it up again.
            ElegirDireccion(_direccionCliente.Direccion, _direccionCliente.Latitud, _direccionCliente.Longitud);
            _etTitulo.Text = _direccionCliente.Titulo;
            _etDireccion.Text = _direccionCliente.Direccion;
        }

        protected override Task GuardarDireccion(string titulo)
        {
            return UbicacionViewModel.Instance.ClienteActualizarDirecciones(_direccionCliente.IdClienteDirecciones, titulo, _direccion, _latitud, _longitud);
        }
    }
}
