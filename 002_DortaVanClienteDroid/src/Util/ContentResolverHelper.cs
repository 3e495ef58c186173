using System.IO;
using Android.App;
using Android.Content;

namespace DortaVanCliente.Droid.Util
{
    public static class ContentResolverHelper
    {
        /// <summary>
        /// Copies the picked content to a cache file and returns that file's path, which can be
        /// read directly.
        /// </summary>
        public static string ContentResolverToAbsolute(ContentResolver contentResolver, Android.Net.Uri uri)
        {
            var path = Path.Combine(Application.Context.CacheDir.AbsolutePath, "picked_" + Path.GetRandomFileName());
            using (var input = contentResolver.OpenInputStream(uri))
            using (var output = File.Create(path))
            {
                input.CopyTo(output);
            }
            return path;
        }
    }
}
