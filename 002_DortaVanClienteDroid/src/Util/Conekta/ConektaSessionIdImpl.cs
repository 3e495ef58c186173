using System;
using DortaVan.PCL.Interfaces;

namespace DortaVanCliente.Droid.Util.Conekta
{
    /// <summary>
    /// The device fingerprint sent with a new card: the one set, or one made for this device on
    /// first use.
    /// </summary>
    public class ConektaSessionIdImpl : IConektaSessionId
    {
        private string fingerprint;

        public string GetDeviceFingerPrint()
        {
            return fingerprint ?? (fingerprint = Guid.NewGuid().ToString("N"));
        }

        public void SetFingerprint(string fingerprint)
        {
            this.fingerprint = fingerprint;
        }
    }
}
