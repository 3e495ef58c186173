/*
 * A ResultReceiver whose target can be swapped or cleared with SetReceiver; a result that arrives
 * while none is set is dropped, not kept.
 */
using Android.OS;

namespace DortaVanCliente.Droid.Util.Location
{
    /// <summary>
    /// Hands a service's result to whichever receiver is attached when it arrives.
    /// </summary>
    public class DetachableResultReceiver : ResultReceiver
    {
        public interface IReceiver
        {
            void OnReceiveResult(int resultCode, Bundle resultData);
        }

        private IReceiver receiver;

        /// <summary>
        /// Results are posted through the given Handler, so OnReceiveResult runs on that handler's
        /// thread.
        /// </summary>
        public DetachableResultReceiver(Handler handler) : base(handler)
        {
        }

        public void SetReceiver(IReceiver receiver)
        {
            this.receiver = receiver;
        }

        protected override void OnReceiveResult(int resultCode, Bundle resultData)
        {
            receiver?.OnReceiveResult(resultCode, resultData);
        }
    }
}
