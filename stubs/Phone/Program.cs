// The start: runs App on the phone stand-in and reads the console protocol that README.md gives.
using System;
using Xamarin.Forms;

namespace Phone
{
    public static class Program
    {
        public static void Main()
        {
            var app = Platform.Start(new PhoneDevice());
            var square = Platform.Square(app);
            var layout = (Layout<View>)square.Parent;
            var padding = layout.Padding;
            Console.WriteLine($"{app.MainPage.GetType().Name}: {layout.GetType().Name} {layout.BackgroundColor.ToHex()}, padding {padding.Left},{padding.Top},{padding.Right},{padding.Bottom}; "
                + $"square {square.WidthRequest}x{square.HeightRequest} {square.BackgroundColor.ToHex()}");
            while (Console.ReadLine() == "tap")
                Platform.Tap(app);
            app.SendSleep();
        }
    }
}
