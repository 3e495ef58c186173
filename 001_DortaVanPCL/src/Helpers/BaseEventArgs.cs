/*
 * Success, Message and Tipo shared by the view models' events; BaseListEventArgs adds no member.
 */
namespace DortaVan.PCL.Helpers
{
    public class BaseEventArgs : System.EventArgs
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public string Tipo { get; set; }
    }

    public class BaseListEventArgs : BaseEventArgs
    {
    }
}
