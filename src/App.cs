using BriveRel.DemoApps;
using Xamarin.Forms;

namespace BriveRel {
    public class App : Application {
        // Call the page in the Constructor
        public App() {
            // The start page is set once here, so every launch opens on the image picker square.
            MainPage = new ImageUpload();
        }
        protected override void OnStart() {
            // Handle when your app starts
        }

        protected override void OnSleep() {
            // Handle when your app sleeps
        }

        protected override void OnResume() {
            // Handle when your app resumes
        }
    }
}
