// Stands in for the phone's camera and gallery: the user answers with a picture file's path.
using System;
using System.IO;
using System.Threading.Tasks;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;

namespace Phone
{
    public class PhoneDevice : IDevice, IMediaPicker
    {
        public IMediaPicker MediaPicker => this;

        public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options) => Pick("the gallery", options);

        public Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options) => Pick($"the {options.DefaultCamera} camera", options);

        /// <summary>
        /// Reads a file path from the console instead of opening a camera or gallery;
        /// MaxPixelDimension is printed, never applied.
        /// </summary>
        private static Task<MediaFile> Pick(string from, CameraMediaStorageOptions options)
        {
            Console.WriteLine($"Picture from {from}, MaxPixelDimension {options.MaxPixelDimension}; path:");
            var path = Console.ReadLine();
            var picked = new TaskCompletionSource<MediaFile>();
            if (string.IsNullOrEmpty(path))
                picked.SetCanceled();
            else if (!File.Exists(path))
                picked.SetException(new FileNotFoundException($"No picture at {path}", path));
            else
                picked.SetResult(new MediaFile(() => File.OpenRead(path)));
            return picked.Task;
        }
    }
}
