/*
 * Asynchronously creates a device session id from a merchant id, an API key and a base URL.
 */
using System.Threading.Tasks;

namespace DortaVan.PCL.Interfaces
{
    // OPENPAY 
    public interface IOpenPaySessionId
	{
        Task<string> CreateDeviceSessionIdInternal(string merchantId, string apiKey, string baseUrl);
	}
}
