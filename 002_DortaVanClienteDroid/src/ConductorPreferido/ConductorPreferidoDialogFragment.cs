/*
 * Shows a dialog that lists preferred drivers with their times from the view model's
 * conductorPreferidoTiempo collection, and reports the user's choice to
 * DialogConductorPreferidoClosed subscribers. The cancel button, the close icon, the OK button and
 * a row tap each raise the event, clear the static instancia, and then dismiss the dialog. Cancel
 * and close report -1, and a row reports that row's driver ID. OnDestroyView detaches the adapter
 * from the shared collection.
 */
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using DortaVan.PCL.ViewModels;
using DortaVanCliente.Droid.Home.ConductorPreferidoSelect;
using System;
using System.Net;
using System.Threading.Tasks;

namespace DortaVanCliente.Droid.ConductorPreferido
{
    public class ConductorPreferidoDialogFragment : AppCompatDialogFragment
    {
        /// <summary>
        /// Holds the most recently constructed dialog. It is cleared when the dialog is closed,
        /// through its buttons or by picking a list item.
        /// </summary>
        public static ConductorPreferidoDialogFragment instancia;

        Spinner _spnConductorPreferido;
        TextView _txvTiempoLlegada;
        TextView _emptyRecyclerView;

        /// <summary>
        /// Set only by Adapter_ConductorPreferidoClicked, so it holds 0 until a row is tapped.
        /// </summary>
        int conductorId;
        int posicion;

        ConductorPreferidoSelectAdapter _adapter;
        WebClient webclient;

        /// <summary>
        /// Receives -1 when the dialog is closed without a choice, and a driver ID otherwise.
        /// </summary>
        public event EventHandler<DropConductorPreferidoEventArgs> DialogConductorPreferidoClosed;

        public ConductorPreferidoDialogFragment()
        {
            instancia = this;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.conductor_preferido_lst_dialog, container, false);
            Log.Debug("flx", "ConductorPreferidoDialogFragment");
            // With Cancelable off, back presses and outside taps do not close the dialog, so
            // closing goes through the handlers below.
            this.Cancelable = false;

            view.FindViewById<Button>(Resource.Id.btn_cancel).Click += (s, ev) =>
            {
                Log.Debug("flx", "ConductorPreferidoDialogFragment xx1");
                // -1 marks a close without choosing a driver.
                DialogConductorPreferidoClosed?.Invoke(this, new DropConductorPreferidoEventArgs() { conductorID = -1 });
                instancia = null;
                this.Dismiss();
            };

            view.FindViewById<ImageView>(Resource.Id.imv_cerrar).Click += (s, ev) =>
            {
                Log.Debug("flx", "ConductorPreferidoDialogFragment xx2");
                DialogConductorPreferidoClosed?.Invoke(this, new DropConductorPreferidoEventArgs() { conductorID = -1 });
                instancia = null;
                this.Dismiss();
            };

            view.FindViewById<Button>(Resource.Id.btn_ok).Click += (s, ev) =>
            {
                Log.Debug("flx", "ConductorPreferidoDialogFragment xx3");
                Log.Debug("flx", "Adapter_ConductorPreferidoClicked 2:" + conductorId);
                // conductorId is 0 here unless a row tap set it, and a row tap closes the dialog
                // by itself.
                DialogConductorPreferidoClosed?.Invoke(this, new DropConductorPreferidoEventArgs() { conductorID = conductorId });
                instancia = null;
                this.Dismiss();
            };

            _txvTiempoLlegada = view.FindViewById<TextView>(Resource.Id.txv_tiempo);
            _spnConductorPreferido = view.FindViewById<Spinner>(Resource.Id.sp_conductores_preferido);
            _emptyRecyclerView = view.FindViewById<TextView>(Resource.Id.empty_recyclerview);
            RecyclerView recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerViewSelectConductorPreferido);

            // Uses the view model's shared conductorPreferidoTiempo collection; OnDestroyView
            // releases the adapter's subscription to it.
            _adapter = new ConductorPreferidoSelectAdapter(this.Activity, ConductorViewModel.Instance.conductorPreferidoTiempo);

            recyclerView.HasFixedSize = true;
            recyclerView.SetAdapter(_adapter);
            _adapter.Button1Click += Adapter_ConductorPreferidoClicked;

            Log.Debug("flx", "ConductorPreferidoDialogFragment OnCreateView");

            return view;
        }

        private void Adapter_ConductorPreferidoClicked(object sender, RecyclerClickEventArgs e)
        {
            // e.Position indexes the same collection the adapter shows, so the ID belongs to the
            // tapped row.
            conductorId = ConductorViewModel.Instance.conductorPreferidoTiempo[e.Position].conductorID;
            Log.Debug("flx", "Adapter_ConductorPreferidoClicked w:" + conductorId);
            DialogConductorPreferidoClosed?.Invoke(this, new DropConductorPreferidoEventArgs() { conductorID = conductorId });
            instancia = null;
            this.Dismiss();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            _adapter.Release();
        }

        private async Task<string> FnHttpRequest(string strUri)
        {
            webclient = new WebClient();
            try
            {
                string result = await webclient.DownloadStringTaskAsync(new Uri(strUri));
                return result;
            }
            catch
            {
                return "Exception";
            }
            finally
            {
                if (webclient != null)
                {
                    webclient.Dispose();
                    webclient = null;
                }
            }
        }

    }

    /// <summary>
    /// Carries the chosen driver ID to DialogConductorPreferidoClosed handlers, or -1 when the
    /// dialog was closed without a choice.
    /// </summary>
    public class DropConductorPreferidoEventArgs
    {
        public int conductorID { get; set; }
    }
}
