// Replacement for the XLabs.Platform and XLabs.IoC packages, which no registry here serves: only
// the members that src calls, in the namespaces its usings name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace XLabs.Platform.Services.Media
{
    public enum CameraDevice { Rear, Front }

    public class CameraMediaStorageOptions
    {
        public CameraDevice DefaultCamera { get; set; }
        public int? MaxPixelDimension { get; set; }
    }

    /// <summary>A picked photo; each read of Source opens its stream anew.</summary>
    public class MediaFile
    {
        private readonly Func<Stream> open;
        public MediaFile(Func<Stream> open) { this.open = open; }
        public Stream Source => open();
    }

    public interface IMediaPicker
    {
        Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options);
        Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options);
    }
}

namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        Services.Media.IMediaPicker MediaPicker { get; }
    }
}

namespace XLabs.Ioc
{
    public static class Resolver
    {
        private static readonly Dictionary<Type, object> registered = new Dictionary<Type, object>();

        /// <summary>Registers the instance that Resolve&lt;T&gt; returns, in place of any before it.</summary>
        public static void Register<T>(T instance) where T : class
        {
            registered[typeof(T)] = instance;
        }

        public static T Resolve<T>() where T : class
        {
            return registered.TryGetValue(typeof(T), out var found) ? (T)found : null;
        }
    }
}
