// Stand-in for the phone's Xamarin.Forms platform: what Forms.Init and LoadApplication do, the main
// thread and its loop, showing the page, delivering taps, action sheets and alerts on the console,
// and loading the square's image as a platform's image loader does.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BriveRel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Ioc;
using XLabs.Platform.Device;

namespace Phone
{
    /// <summary>The main thread's SynchronizationContext: what is posted to it runs in Pump.</summary>
    public class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private int operations;

        public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() { Interlocked.Decrement(ref operations); Post(_ => { }, null); }

        /// <summary>Runs posted work until none is left and no async void handler is still running.</summary>
        public void Pump()
        {
            while (queue.TryTake(out var work, Volatile.Read(ref operations) > 0 ? -1 : 0))
                work();
        }
    }

    /// <summary>Device.PlatformServices: the main thread, the theme and the loaded assemblies; nothing else is called.</summary>
    public class PlatformServices : DispatchProxy
    {
        protected override object Invoke(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                case "get_IsInvokeRequired": return SynchronizationContext.Current != Platform.Loop;
                case "BeginInvokeOnMainThread": Platform.Loop.Post(_ => ((Action)args[0])(), null); return null;
                case "get_RequestedTheme": return OSAppTheme.Light;
                case "GetAssemblies": return AppDomain.CurrentDomain.GetAssemblies();
                default: throw new NotSupportedException(method.Name);
            }
        }
    }

    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public static class Platform
    {
        private static bool subscribed;

        public static MainLoop Loop { get; private set; }

        /// <summary>Makes the calling thread the main thread, starts App with this device and shows its page.</summary>
        public static App Start(IDevice device)
        {
            Loop = new MainLoop();
            SynchronizationContext.SetSynchronizationContext(Loop);
            Device.PlatformServices = DispatchProxy.Create<IPlatformServices, PlatformServices>();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Resolver.Register(device);
            if (!subscribed)
            {
                subscribed = true;
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Platform), Page.ActionSheetSignalName, (page, sheet) =>
                {
                    Console.WriteLine($"{sheet.Title}: {string.Join(" | ", sheet.Buttons.Concat(new[] { sheet.Cancel }))}");
                    sheet.SetResult(Console.ReadLine());
                });
                MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Platform), Page.AlertSignalName, (page, alert) =>
                {
                    Console.WriteLine($"{alert.Title}: {alert.Message}");
                    alert.SetResult(false);
                });
            }
            var app = new App();
            app.MainPage.IsPlatformEnabled = true;
            var square = Square(app);
            square.PropertyChanged += async (s, e) =>
            {
                if (e.PropertyName != Image.SourceProperty.PropertyName)
                    return;
                try
                {
                    using (var stream = await ((StreamImageSource)square.Source).Stream(CancellationToken.None))
                    using (var read = new MemoryStream())
                    {
                        await stream.CopyToAsync(read);
                        Console.WriteLine($"The square shows {read.Length} bytes");
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"The square's image failed to load: {ex.Message}");
                }
            };
            app.SendStart();
            return app;
        }

        public static Image Square(Application app) => (Image)((Layout<View>)((ContentPage)app.MainPage).Content).Children[0];

        /// <summary>Taps the square, then runs the main loop until the tap has been handled.</summary>
        public static void Tap(Application app)
        {
            var square = Square(app);
            foreach (var tap in square.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(square);
            Loop.Pump();
        }
    }
}
