namespace DortaVanCliente.Droid.Util
{
    public static class FileExtensions
    {
        /// <summary>
        /// The Uri a camera app writes the picture to.
        /// </summary>
        public static Android.Net.Uri AbsoluteToContent(this Java.IO.File file)
        {
            return Android.Net.Uri.FromFile(file);
        }
    }
}
