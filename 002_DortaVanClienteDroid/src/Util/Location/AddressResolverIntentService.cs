/*
 * An IntentService runs OnHandleIntent on a worker thread, so the blocking Geocoder call here does
 * not hold up the UI. It asks for at most one address in the Spanish (Mexico) locale. On a match
 * it sends result code 0 with the street number, street and sublocality; otherwise it sends code 1
 * with an empty bundle.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;

namespace DortaVanCliente.Droid.Util.Location
{
    /// <summary>
    /// Reverse-geocodes the given point and always answers the receiver, with empty parts when no
    /// address is found, because the caller stops its spinner only on that answer.
    /// </summary>
    [Service]
    public class AddressResolverIntentService : IntentService
    {
        public AddressResolverIntentService() : base("AddressResolverIntentService")
        {
        }

        protected override void OnHandleIntent(Intent intent)
        {
            var receiver = (ResultReceiver)intent.GetParcelableExtra("com.dortavan.cliente.RECEIVER");
            var resultData = new Bundle();
            // 1 means no address, and it becomes 0 only after a match has been stored.
            var resultCode = 1;
            try
            {
                // A missing latitude or longitude extra reads as 0, so the lookup uses that
                // coordinate.
                var addresses = new Geocoder(this, new Java.Util.Locale("es", "MX")).GetFromLocation(
                    intent.GetDoubleExtra("com.dortavan.cliente.Latitude_DATA_EXTRA", 0),
                    intent.GetDoubleExtra("com.dortavan.cliente.Longitude_DATA_EXTRA", 0), 1);
                if (addresses != null && addresses.Count > 0)
                {
                    // The Geocoder may leave any of these parts null, and a null is stored as is.
                    resultData.PutString("com.dortavan.cliente.ResultSubThoroughfareExtra", addresses[0].SubThoroughfare);
                    resultData.PutString("com.dortavan.cliente.ResultThoroughfareExtra", addresses[0].Thoroughfare);
                    resultData.PutString("com.dortavan.cliente.ResultSublocalityExtra", addresses[0].SubLocality);
                    resultCode = 0;
                }
            }
            catch (Exception)
            {
            }
            // Any exception from the lookup is swallowed above, so this send still runs, with code
            // 1.
            receiver.Send(resultCode, resultData);
        }
    }
}
