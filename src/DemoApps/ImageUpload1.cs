/*
 * Opens the platform photo picker, either the gallery or the camera, with a cap on pixel size, and
 * returns the picked MediaFile. The picker and the last result are held in public static fields
 * shared by all callers, and each call overwrites them. A cancellation from the picker is rethrown
 * to the caller, while any other failure is caught and returned as null.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;

namespace BriveRel.DemoApps
{
    public static class ImageUpload1
    {
        private static readonly TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();

        public static IMediaPicker _mediaPicker;

        public static IDevice _device;
        public static string _path;
        public static MediaFile mediaFiles { get; set; }
        public static string Status { get; set; }
        public static async Task<MediaFile> ChoosePicture(int maxPixel, string imageChosenType)
        {
            MediaFile currentMediaFiles;
            try
            {
                // With a null type no picker opens, and the result of the previous call, still
                // held in mediaFiles, is returned.
                if (imageChosenType != null)
                {
                    // Resolved again on every call: DependencyService is tried first, then the
                    // MediaPicker of the IDevice from the XLabs resolver.
                    _mediaPicker = Xamarin.Forms.DependencyService.Get<IMediaPicker>() ?? XLabs.Ioc.Resolver.Resolve<IDevice>().MediaPicker;

                    await Task.Delay(1000);

                    if (imageChosenType == "Gallery")
                    {
                        CameraMediaStorageOptions _options = new CameraMediaStorageOptions
                        {
                            DefaultCamera = CameraDevice.Front,
                            MaxPixelDimension = maxPixel
                        };
                        // Both branches build the same options, so the gallery pick also carries
                        // DefaultCamera and the same MaxPixelDimension.
                        mediaFiles = await _mediaPicker.SelectPhotoAsync(_options);
                    }
                    else
                    {
                        CameraMediaStorageOptions _options = new CameraMediaStorageOptions
                        {
                            DefaultCamera = CameraDevice.Front,
                            MaxPixelDimension = maxPixel
                        };
                        mediaFiles = await _mediaPicker.TakePhotoAsync(_options);
                    }
                }
                currentMediaFiles = mediaFiles;

            }
            catch (TaskCanceledException e)
            {
                // Cancelled by user
                throw e;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                currentMediaFiles = null;
            }
            return currentMediaFiles;
        }
    }
}
