/*
 * Builds a page holding one gray 60×60 image square. Tapping the square asks whether to use the
 * gallery or the camera, passes that choice to ImageUpload1.ChoosePicture, and shows the returned
 * photo in the square. The picked file stays in mediaFile across taps, so a later cancelled pick
 * leaves the last photo in place.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;
using System.Collections.Generic;
using System.Linq;

namespace BriveRel.DemoApps
{
    public class ImageUpload : ContentPage
    {
        /// <summary>
        /// Longest side, in pixels, that the picker is asked to produce for each chosen photo.
        /// </summary>
        public int imagePixelSize = 640;
        public MediaFile mediaFile { get; set; }
        public byte[] _profilePicArray { get; set; }
        public ImageUpload()
        {
            Image uploadImg = new Image
            {
                WidthRequest = 60,
                HeightRequest = 60,
                BackgroundColor = Color.Gray,
            };
            try
            {
                var gesture = new TapGestureRecognizer();
                gesture.Tapped += async (s, e) => {


                    try
                    {
                        var imageChoose = new List<string>();
                        imageChoose.Add("Gallery");
                        imageChoose.Add("Camera");

                        // The result is one of the two option labels, or "Cancel" or null when the
                        // sheet is dismissed. The switch below calls the picker only for the two
                        // labels.
                        var imageChosenType = await DisplayActionSheet("Choose photo from", "Cancel", null, imageChoose.ToArray());
                        switch (imageChosenType)
                        {
                            case "Gallery":
                                // ChoosePicture compares this label text itself, and any non-null
                                // text other than "Gallery" opens the camera, so the strings here
                                // must match exactly.
                                mediaFile = await ImageUpload1.ChoosePicture(imagePixelSize, "Gallery");
                                break;
                            case "Camera":
                                mediaFile = await ImageUpload1.ChoosePicture(imagePixelSize, "Camera");
                                break;
                            default:
                                break;
                        }

                        // Guards the image update so Cancel, dismissal or a failed pick (ChoosePicture
                        // returns null) leaves the square unchanged.
                        if ((imageChosenType == "Gallery" || imageChosenType == "Camera") && mediaFile != null)
                        {
                            // Copies the property into a local so the stream factory below keeps
                            // reading this file even if a later tap replaces mediaFile.
                            var picked = mediaFile;
                            uploadImg.Source = ImageSource.FromStream(() => picked.Source);
                        }
                    }
                    catch (TaskCanceledException canceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        DisplayAlert("Exception", ex.Message, "OK");
                    }
                };
                uploadImg.GestureRecognizers.Add(gesture);
                var layout = new StackLayout
                {
                    Padding = new Thickness(10, 20, 10, 0),//# of height top use 20 incase you want to show the notification
                    BackgroundColor = Color.White
                };
                layout.Children.Add(uploadImg);
                Content = layout;
            }
            catch (Exception ex)
            {
                string _msg = ex.Message;
                throw;
            }
        }


    }

}
