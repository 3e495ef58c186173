/*
 * Base of the view models; it holds only an IsBusy flag.
 */
namespace DortaVan.PCL.Helpers
{
    public class BaseViewModel
    {
        public bool IsBusy { get; set; }
    }
}
