using System;
using System.Threading.Tasks;
using DortaVan.PCL.Interfaces;

namespace DortaVanCliente.Droid.Util.OpenPay
{
    /// <summary>
    /// The anti-fraud device session id; the provider can't be reached here, so the device keeps
    /// one id of its own.
    /// </summary>
    public class OpenPaySessionIdImpl : IOpenPaySessionId
    {
        private string sessionId;

        public Task<string> CreateDeviceSessionIdInternal(string merchantId, string apiKey, string baseUrl)
        {
            return Task.FromResult(sessionId ?? (sessionId = Guid.NewGuid().ToString("N")));
        }
    }
}
