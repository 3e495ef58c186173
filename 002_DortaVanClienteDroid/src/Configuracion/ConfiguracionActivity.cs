/*
 * Shows the signed-in user's name, phone and photo together with their saved addresses, and opens
 * screens to edit the profile, password and addresses. The address list is the UbicacionViewModel
 * singleton's clienteDirecciones collection; DireccionesAdapter redraws on its CollectionChanged,
 * while the activity handles load and delete completion events only between OnResume and OnPause.
 * Child screens are started with request codes 929, 3123 and 3682, and OnActivityResult uses each
 * code to refresh the profile fields or reload the addresses. Per-row edit and delete icons report
 * their row position to the activity, and OnDestroy releases the adapter from the shared
 * collection.
 */
namespace DortaVanCliente.Droid.Configuracion
{
    using System;
    using System.Collections.ObjectModel;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using FFImageLoading;
    using FFImageLoading.Transformations;
    using FFImageLoading.Views;
    using DortaVan.PCL;
    using DortaVan.PCL.Helpers;
    using DortaVan.PCL.ViewModels;
    using DortaVanCliente.Droid.MiPerfil;
    using DortaVanCliente.Droid.MisUbicaciones;

    [Activity(
        Label = "",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConfiguracionActivity : BaseActivity
    {
        private Button _btnIrEditarPerfil;
        private Button _btnIrEditarContrasena;
        private Button _btnAgregarUbicacion;
        private TextView _txtNombreUsuario;
        private TextView _txtTelefonoUsuario;
        private ImageViewAsync _ivaUsuarioFoto;
        private global::AndroidX.RecyclerView.Widget.LinearLayoutManager _layoutManager;
        private DireccionesAdapter _adapter;

        protected override int LayoutResource => Resource.Layout.configuracion;

        protected override FrameLayout progressBarHolder => FindViewById<FrameLayout>(Resource.Id.spinnerCargando);

        protected override int BackButtonIcon => Resource.Drawable.back;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            grabView();
        }

        protected override void OnPause()
        {
            base.OnPause();
            UbicacionViewModel.Instance.OnFinishLoadingDirecciones -= Instance_OnFinishLoadingDirecciones;
            UbicacionViewModel.Instance.OnFinishDeletingDirecciones -= Instance_OnFinishDeletingDirecciones;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Without Release, the shared collection would keep calling into this destroyed
            // screen's adapter on every later change.
            _adapter.Release();
        }

        protected override void OnResume()
        {
            base.OnResume();
            UbicacionViewModel.Instance.OnFinishLoadingDirecciones += Instance_OnFinishLoadingDirecciones;
            UbicacionViewModel.Instance.OnFinishDeletingDirecciones += Instance_OnFinishDeletingDirecciones;
            // Redraws the list on return so changes made while another screen was in front are
            // shown.
            _adapter.NotifyDataSetChanged();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // After closing, the call still falls through to the base handler, whose
                    // result is returned.
                    Finish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // 929 is the code used by ButtonIrEditarPerfil_Click; the fields are re-read from
            // DortaVanApplication.Instance.Usuario to show what the edit screen left there.
            if (requestCode == 929 && resultCode == Result.Ok)
            {
                _txtNombreUsuario.Text = DortaVanApplication.Instance.Usuario?.NombreCompleto;
                _txtTelefonoUsuario.Text = DortaVanApplication.Instance.Usuario?.telefono;
                if (!string.IsNullOrEmpty(DortaVanApplication.Instance.Usuario?.byteFoto))
                {
                    try
                    {
                        // The photo value is either a URL or raw base64: a value starting with
                        // "http" is loaded as a URL, and anything else gets a PNG data-URI prefix,
                        // e.g. "abc" becomes "data:image/png;base64,abc".
                        if (DortaVanApplication.Instance.Usuario.byteFoto.StartsWith("http"))
                            ImageService.Instance
                                .LoadUrl(DortaVanApplication.Instance.Usuario?.byteFoto)
                                .DownSampleInDip(100)
                                .Transform(new CircleTransformation())
                                .Into(_ivaUsuarioFoto);
                        else
                            ImageService.Instance
                                .LoadBase64String("data:image/png;base64," + DortaVanApplication.Instance.Usuario?.byteFoto)
                                .DownSampleInDip(100)
                                .Transform(new CircleTransformation())
                                .Into(_ivaUsuarioFoto);
                    }
                    catch (Exception) { }
                }

                SendToast("Se ha actualizado el perfil correctamente.");
            }

            // 3123 comes from the add-address screen; the list is reloaded and
            // Instance_OnFinishLoadingDirecciones stops the spinner.
            if (requestCode == 3123 && resultCode == Result.Ok)
            {
                SendToast("Se ha registrado la ubicación.");
                StartLoading();
                UbicacionViewModel.Instance.ClienteObtenerListaDirecciones();
            }

            // 3682 comes from the edit-address screen and is handled the same way as an added
            // address.
            if (requestCode == 3682 && resultCode == Result.Ok)
            {
                SendToast("Se ha guardado los cambios de la ubicación.");
                StartLoading();
                UbicacionViewModel.Instance.ClienteObtenerListaDirecciones();
            }
        }

        private void ButtonIrEditarPerfil_Click(object sender, EventArgs e)
        {
            StartActivityForResult(typeof(PerfilEditarActivity), 929);
        }

        private void ButtonIrEditarPW_Click(object sender, EventArgs e)
        {
            // Started without a request code, so returning from the password screen triggers
            // nothing in OnActivityResult.
            StartActivity(typeof(PerfilContrasenaActivity));
        }

        private void ButtonIrAgregarUbicacion_Click(object sender, EventArgs e)
        {
            StartActivityForResult(typeof(AgregarUbicacionActivity), 3123);
        }

        private void Adapter_EditarDireccionClicked(object sender, RecyclerClickEventArgs e)
        {
            var edit = new Intent(this, typeof(EditarUbicacionActivity));
            // The edit screen receives only this index into the shared collection, not the address
            // id, so it must read the same collection in the same order.
            edit.PutExtra("positionClienteDireccion", e.Position);
            StartActivityForResult(edit, 3682);
        }

        private void Adapter_EliminarDireccionClicked(object sender, RecyclerClickEventArgs e)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            // The address is read when the dialog opens, so a reload while it is open cannot change
            // which one "Si" deletes.
            var direccionCliente = UbicacionViewModel.Instance.clienteDirecciones[e.Position];

            builder.SetTitle(string.Empty)
                .SetMessage("¿Desea eliminar esta dirección?")
                .SetPositiveButton("Si", (obj, eventArgs) =>
                {
                    StartLoading();
                    // Deletion is by the address id read when the dialog opened; the outcome
                    // arrives through Instance_OnFinishDeletingDirecciones.
                    UbicacionViewModel.Instance.ClienteEliminarDirecciones(direccionCliente.IdClienteDirecciones);
                })
                .SetNegativeButton("no", (obj, eventArgs) =>
                {
                    // Choosing "no" only closes the dialog; the spinner was never started on this
                    // path.
                    return;
                });
            // Creating and showing the dialog is posted to the UI thread.
            this.RunOnUiThread(() =>
            {
                Dialog dialog = builder.Create();
                dialog.Show();
            });
        }

        private async void grabView()
        {
            _txtNombreUsuario = FindViewById<TextView>(Resource.Id.txtNombreUsuario);
            _txtTelefonoUsuario = FindViewById<TextView>(Resource.Id.txtTelefonoUsuario);
            _btnIrEditarPerfil = FindViewById<Button>(Resource.Id.btnIrEditarPerfil);
            _btnIrEditarContrasena = FindViewById<Button>(Resource.Id.btnIrEditarContrasena);
            _btnAgregarUbicacion = FindViewById<Button>(Resource.Id.btnAgregarUbicacion);
            _ivaUsuarioFoto = FindViewById<ImageViewAsync>(Resource.Id.ivaUsuarioFoto);
            var ubicacionesRecyclerView = FindViewById<global::AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.ubicacionesListView);


            // The same profile fill as the 929 branch of OnActivityResult, done once when the
            // screen opens.
            _txtNombreUsuario.Text = DortaVanApplication.Instance.Usuario?.NombreCompleto;
            _txtTelefonoUsuario.Text = DortaVanApplication.Instance.Usuario?.telefono;
            if (!string.IsNullOrEmpty(DortaVanApplication.Instance.Usuario?.byteFoto))
            {
                try
                {
                    if (DortaVanApplication.Instance.Usuario.byteFoto.StartsWith("http"))
                        ImageService.Instance
                            .LoadUrl(DortaVanApplication.Instance.Usuario?.byteFoto)
                            .DownSampleInDip(100)
                            .Transform(new CircleTransformation())
                            .Into(_ivaUsuarioFoto);
                    else
                        ImageService.Instance
                            .LoadBase64String("data:image/png;base64," + DortaVanApplication.Instance.Usuario?.byteFoto)
                            .DownSampleInDip(100)
                            .Transform(new CircleTransformation())
                            .Into(_ivaUsuarioFoto);
                }
                catch (Exception) { }
            }

            // The adapter is built over the shared collection, so later reloads reach the list
            // through CollectionChanged rather than through this activity.
            _adapter = new DireccionesAdapter(this, UbicacionViewModel.Instance.clienteDirecciones);
            ubicacionesRecyclerView.HasFixedSize = true;
            ubicacionesRecyclerView.SetAdapter(_adapter);
            _adapter.Button1Click += Adapter_EditarDireccionClicked;
            _adapter.Button2Click += Adapter_EliminarDireccionClicked;

            // Tapping the user's name opens the same profile editor as the button, with the same
            // request code.
            _txtNombreUsuario.Click += ButtonIrEditarPerfil_Click;
            _btnIrEditarPerfil.Click += ButtonIrEditarPerfil_Click;
            _btnIrEditarContrasena.Click += ButtonIrEditarPW_Click;
            _btnAgregarUbicacion.Click += ButtonIrAgregarUbicacion_Click;

            StartLoading();
            // Completion is reported through OnFinishLoadingDirecciones, which stops the spinner
            // whether the load succeeded or failed.
            await UbicacionViewModel.Instance.ClienteObtenerListaDirecciones();
        }

        /// <summary>
        /// Common end point for every spinner started before a reload: the first load, after adding
        /// or editing an address, and after a successful delete.
        /// </summary>
        private void Instance_OnFinishLoadingDirecciones(object sender, BaseListEventArgs e)
        {
            StopLoading();
        }

        private void Instance_OnFinishDeletingDirecciones(object sender, BaseEventArgs e)
        {
            // After a successful delete the list is reloaded instead of removing the item locally;
            // the spinner started before deleting is left for the load handler to stop. A failed
            // delete stops it here.
            if (e.Success)
                UbicacionViewModel.Instance.ClienteObtenerListaDirecciones();
            else
                StopLoading();
        }
    }

    /// <summary>
    /// Displays the shared address collection. It subscribes to CollectionChanged in its
    /// constructor and stays subscribed until Release, redrawing the whole list on any change.
    /// </summary>
    public class DireccionesAdapter : BaseRecyclerViewAdapter
    {
        private readonly ObservableCollection<DortaVan.PCL.Models.Ubicaciones.DireccionCliente> _viewModel;

        private readonly Activity _context;

        public DireccionesAdapter(Activity context, ObservableCollection<DortaVan.PCL.Models.Ubicaciones.DireccionCliente> viewModel)
        {
            _viewModel = viewModel;
            // The context is required because every redraw goes through its RunOnUiThread; a null
            // context fails here instead of on the first change.
            _context = context ?? throw new ArgumentNullException(nameof(context));

            _viewModel.CollectionChanged += _viewModel_CollectionChanged;
        }

        private void _viewModel_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            // ObservableCollection raises CollectionChanged on whichever thread changed it, so the
            // redraw is marshalled to the UI thread, as RecyclerView requires.
            _context.RunOnUiThread(NotifyDataSetChanged);
        }

        /// <summary>
        /// Detaches from the shared collection, which outlives the screen; the screen calls it
        /// when it is destroyed.
        /// </summary>
        public void Release() => _viewModel.CollectionChanged -= _viewModel_CollectionChanged;

        public override global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = null;

            itemView = LayoutInflater
                .From(parent.Context)
                .Inflate(Resource.Layout.configuracion_ubicacion, parent, false);

            // Every row gets the adapter's two click callbacks: the first is wired to the edit
            // icon and the second to the delete icon.
            var vh = new DireccionesViewHolder(itemView, OnButton1Click, OnButton2Click);

            return vh;
        }

        public override void OnBindViewHolder(global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            // The item is looked up before the holder type check; a holder of another type is left
            // unbound.
            var direccionCliente = _viewModel[position];

            if (!(holder is DireccionesViewHolder vh))
            {
                return;
            }

            vh._tvUbicacionTitulo.Text = direccionCliente.Titulo;
            vh._tvUbicacionDireccion.Text = direccionCliente.Direccion;
        }

        /// <summary>
        /// The count is read live from the shared collection, so it always matches what _viewModel
        /// holds at layout time.
        /// </summary>
        public override int ItemCount => _viewModel.Count;
    }

    /// <summary>
    /// Looks up a row's views once and wires its edit and delete icons to the callbacks passed in
    /// by the adapter.
    /// </summary>
    public class DireccionesViewHolder : global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public TextView _tvUbicacionTitulo { get; }

        public TextView _tvUbicacionDireccion { get; }

        public ImageView _ivEditarDireccion { get; }
        public ImageView _ivEliminarDireccion { get; }

        public DireccionesViewHolder(View itemView, Action<RecyclerClickEventArgs> click1, Action<RecyclerClickEventArgs> click2) : base(itemView)
        {
            _tvUbicacionTitulo = itemView.FindViewById<TextView>(Resource.Id.tvUbicacionTitulo);
            _tvUbicacionDireccion = itemView.FindViewById<TextView>(Resource.Id.tvUbicacionDireccion);
            _ivEditarDireccion = itemView.FindViewById<ImageView>(Resource.Id.ivEditarDireccion);
            _ivEliminarDireccion = itemView.FindViewById<ImageView>(Resource.Id.ivEliminarDireccion);
            var btn1 = itemView.FindViewById<ImageView>(Resource.Id.ivEditarDireccion);
            // AdapterPosition is read when the icon is clicked, not when the row is bound, so a
            // recycled or moved row reports its current index.
            btn1.Click += (sender, e) => click1(new RecyclerClickEventArgs()
            {
                View = _ivEditarDireccion,
                Position = AdapterPosition,
            });
            var btn2 = itemView.FindViewById<ImageView>(Resource.Id.ivEliminarDireccion);
            btn2.Click += (sender, e) => click2(new RecyclerClickEventArgs()
            {
                View = _ivEliminarDireccion,
                Position = AdapterPosition,
            });
        }
    }
}
