/*
 * A contract for reading a device fingerprint string and for setting one.
 */
namespace DortaVan.PCL.Interfaces
{
    // CONEKTA
    public interface IConektaSessionId
	{
		string GetDeviceFingerPrint();
        
        void SetFingerprint(string fingerprint);

    }
}
