/*
 * Holds one lazily created media picker behind a static property. The first read resolves it from
 * DependencyService, falling back to the IDevice from the XLabs resolver, and caches it. The read
 * throws if neither source supplies a picker.
 */
using System;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;
using Xamarin.Forms;

namespace BriveRel.DemoApps {
    public static class Media {
        private static IMediaPicker mediaPicker = null;

        public static IMediaPicker MediaPicker {
            get {
                if (mediaPicker == null) {
                    var device = XLabs.Ioc.Resolver.Resolve<IDevice>();
                    mediaPicker = DependencyService.Get<IMediaPicker>() ?? device.MediaPicker;
                    if (mediaPicker == null)
                        throw new NullReferenceException("MediaPicker DependencyService.Get error");
                }
                return mediaPicker;
            }
        }
    }
}
