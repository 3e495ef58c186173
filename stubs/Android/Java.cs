// Stand-in for the Java interop part of Mono.Android: Java.Lang, Java.IO, Java.Util and Android.Runtime.
using System;
using System.Globalization;

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject, IDisposable
    {
        internal object Boxed;
        public Object() { }
        internal static Object Wrap(object v) => v as Object ?? (v == null ? null : new Object { Boxed = v });
        public static implicit operator Object(int value) => new Object { Boxed = value };
        public override string ToString() => Boxed is bool b ? (b ? "true" : "false")
            : Boxed != null ? Convert.ToString(Boxed, CultureInfo.InvariantCulture) : base.ToString();
        /// <summary>
        /// Dispose does nothing in this stub, whereas in Mono.Android it releases the object's
        /// handle to its Java peer.
        /// </summary>
        public void Dispose() { }
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
        /// <summary>
        /// Path gives the resolved absolute path here, unlike java.io.File, whose getPath returns
        /// the path string exactly as it was passed in.
        /// </summary>
        public string Path => AbsolutePath;

        /// <summary>
        /// This stub accepts a prefix of any length, unlike Java, which throws
        /// IllegalArgumentException when the prefix is shorter than three characters.
        /// </summary>
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            var dir = directory?.AbsolutePath ?? System.IO.Path.GetTempPath();
            System.IO.Directory.CreateDirectory(dir);
            var path = System.IO.Path.Combine(dir, prefix + Guid.NewGuid().ToString("N").Substring(0, 10) + (suffix ?? ".tmp"));
            System.IO.File.WriteAllBytes(path, Array.Empty<byte>());
            return new File(path);
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country) { Language = language; Country = country; }
        public string Language { get; }
        public string Country { get; }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject { }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute { public bool AllMembers { get; set; } }

    /// <summary>The Java name of a type; the layout inflater maps XML tags to types through it.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Names the app's generated Resource class.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject => (TResult)(object)instance;
    }
}
