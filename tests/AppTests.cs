using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BriveRel.DemoApps;
using Phone;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;
using Xunit;

namespace BriveRel.Tests
{
    public class AppTests
    {
        private class TestDevice : IDevice
        {
            public IMediaPicker MediaPicker { get; set; }
        }

        private class TestPicker : IMediaPicker
        {
            public string Called;
            public CameraMediaStorageOptions Options;
            /// <summary>
            /// By default each pick gives a file of three zero bytes, which is why the tests expect
            /// "The square shows 3 bytes" from Platform's image loader.
            /// </summary>
            public Func<Task<MediaFile>> Pick = () => Task.FromResult(new MediaFile(() => new MemoryStream(new byte[3])));

            public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options) => Record("Select", options);
            public Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options) => Record("Take", options);

            private Task<MediaFile> Record(string called, CameraMediaStorageOptions options)
            {
                Called = called;
                Options = options;
                return Pick();
            }
        }

        /// <summary>
        /// Platform.Start also registers the device with Resolver, replacing the previous test's
        /// device in its static table.
        /// </summary>
        private static App Start(TestPicker picker) => Platform.Start(new TestDevice { MediaPicker = picker });

        /// <summary>Taps the square and answers the action sheet; returns what the host printed.</summary>
        private static string Tap(App app, string answer)
        {
            var printed = new StringWriter();
            Console.SetOut(printed);
            // The action sheet handler answers with Console.ReadLine. For an empty answer,
            // StringReader.ReadLine returns null, which stands for a dismissed sheet.
            Console.SetIn(new StringReader(answer));
            // Platform.Tap pumps the main loop until nothing is queued and no async void handler
            // is running, so the pick and the image load have finished and printed when it
            // returns.
            Platform.Tap(app);
            return printed.ToString();
        }

        [Fact]
        public void StartShowsTheGraySquareOnAWhiteLayout()
        {
            var page = Assert.IsType<ImageUpload>(Start(new TestPicker()).MainPage);
            var layout = Assert.IsType<StackLayout>(page.Content);
            Assert.Equal(Color.White, layout.BackgroundColor);
            Assert.Equal(new Thickness(10, 20, 10, 0), layout.Padding);
            var square = Assert.IsType<Image>(Assert.Single(layout.Children));
            Assert.Equal((60.0, 60.0, Color.Gray), (square.WidthRequest, square.HeightRequest, square.BackgroundColor));
            Assert.IsType<TapGestureRecognizer>(Assert.Single(square.GestureRecognizers));
        }

        [Fact]
        public void GalleryShowsThePickedPhoto()
        {
            var picker = new TestPicker();
            var app = Start(picker);
            var printed = Tap(app, "Gallery");
            // Platform prints the sheet as its title, then its buttons and the cancel button
            // joined by " | ".
            Assert.Contains("Choose photo from: Gallery | Camera | Cancel", printed);
            // The gallery request is expected to ask for at most 640 pixels with the front camera.
            Assert.Equal(("Select", 640, CameraDevice.Front), (picker.Called, picker.Options.MaxPixelDimension, picker.Options.DefaultCamera));
            Assert.Contains("The square shows 3 bytes", printed);
            Assert.Same(((ImageUpload)app.MainPage).mediaFile, ImageUpload1.ChoosePicture(640, null).Result);
        }

        [Fact]
        public void CameraTakesThePhoto()
        {
            var picker = new TestPicker();
            Assert.Contains("The square shows 3 bytes", Tap(Start(picker), "Camera"));
            Assert.Equal("Take", picker.Called);
        }

        [Fact]
        public void CancelOrADismissedSheetNeverReachesThePicker()
        {
            var picker = new TestPicker();
            var app = Start(picker);
            // Both "Cancel" and a dismissed sheet (null answer) must stop before any picker method
            // runs.
            Tap(app, "Cancel");
            Tap(app, "");
            Assert.Null(picker.Called);
            Assert.Null(Platform.Square(app).Source);
        }

        [Fact]
        public void CancelInsideThePickerShowsNoAlert()
        {
            // The picker's task is already canceled. The alert handler prints every alert, so
            // finding no "Exception" in the output means no error alert appeared.
            var picker = new TestPicker { Pick = () => Task.FromCanceled<MediaFile>(new CancellationToken(true)) };
            var app = Start(picker);
            Assert.DoesNotContain("Exception", Tap(app, "Gallery"));
            Assert.Equal("Select", picker.Called);
            Assert.Null(Platform.Square(app).Source);
        }

        [Fact]
        public void FailedPickLeavesTheSquareAsItWas()
        {
            var picker = new TestPicker();
            var app = Start(picker);
            Tap(app, "Gallery");
            var shown = Platform.Square(app).Source;
            // This Pick throws synchronously inside Record, so the failure comes from the picker
            // call itself rather than from a faulted task.
            picker.Pick = () => throw new IOException();
            Tap(app, "Gallery");
            Assert.Same(shown, Platform.Square(app).Source);
            // The earlier image still loads its three bytes after the failed pick.
            Assert.Equal(3, ((StreamImageSource)shown).Stream(CancellationToken.None).Result.Length);
        }

        [Fact]
        public void MediaPickerFailsWithoutOneThenKeepsTheFirstFound()
        {
            // Starting with a null picker registers a device whose MediaPicker is null.
            Start(null);
            var error = Assert.Throws<NullReferenceException>(() => Media.MediaPicker);
            Assert.Equal("MediaPicker DependencyService.Get error", error.Message);
            var first = new TestPicker();
            Resolver.Register<IDevice>(new TestDevice { MediaPicker = first });
            Assert.Same(first, Media.MediaPicker);
            Resolver.Register<IDevice>(new TestDevice { MediaPicker = new TestPicker() });
            Assert.Same(first, Media.MediaPicker);
        }
    }
}
