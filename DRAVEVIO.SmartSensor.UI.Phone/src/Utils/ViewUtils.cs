/*
 * Computes where views sit on screen and where bottom-anchored panels should start, using the main
 * page's size. GetScreenCoordinates sums a view's offsets up its parent chain and undoes scroll
 * offsets. Both it and GetBottomYCoordinateFor subtract the iOS top padding from PageBase, so
 * their results share one coordinate space.
 */
using System;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Utils
{
    public static class ViewUtils
    {
        public static ScreenCoordinate GetScreenCoordinates(this VisualElement view)
        {
            var x = view.X;
            var y = view.Y;

            // A view whose parent is the App keeps its own X and Y. Otherwise the loop walks
            // upward through the parents.
            if (view.Parent.GetType() != typeof (App))
            {
                var parent = (VisualElement) view.Parent;
                while (parent != null)
                {
                    // On iOS, a CarouselViewControl's own position is not added.
                    if (!(Device.RuntimePlatform == Device.iOS && parent is CarouselViewControl))
                    {
                        x += parent.X;
                        y += parent.Y;
                    }
                    // A ScrollView's own position is still added above, but its scroll offsets are
                    // subtracted to give the visible position.
                    if (parent is ScrollView)
                    {
                        var scrollView = parent as ScrollView;
                        x -= scrollView.ScrollX;
                        y -= scrollView.ScrollY;
                    }

                    // The walk stops below the Page or App, so the page's position is not
                    // included. A view inside a list cell is rejected.
                    if (parent.Parent is App)
                        parent = null;
                    else if (parent.Parent is Page)
                        parent = null;
                    else if (parent.Parent is Cell)
                        throw new NotSupportedException("The view can not be in a ListView");

                    else
                        parent = (VisualElement) parent.Parent;
                }
            }
            y = y - GetSystemTopPadding();
            return new ScreenCoordinate(x, y);
        }

        /// <summary>
        /// Returns the top Y of a bottom-anchored panel with the requested height, capped at a
        /// third of the screen height.
        /// </summary>
        public static double GetBottomYCoordinateFor(double heightRequest)
        {
            var screenHeight = GetScreenHeight();
            // For example, with a 900 screen and iOS padding 20, a request of 400 is capped at
            // 300, giving 580; a request of 200 gives 680.
            var heightThird = screenHeight/3;
            if (heightRequest > heightThird)
            {
                return screenHeight - heightThird - GetSystemTopPadding();
            }

            return screenHeight - heightRequest - GetSystemTopPadding();
        }

        public static double GetScreenHeight()
        {
            return Application.Current.MainPage.Height;
        }

        public static double GetScreenWidth()
        {
            return Application.Current.MainPage.Width;
        }

        private static double GetSystemTopPadding()
        {
            return Device.RuntimePlatform == Device.iOS ? DRAVEVIO.SmartSensor.UI.Phone.Pages.Base.PageBase.IosTopPadding.GetValueOrDefault() : 0;
        }
    }

    public struct ScreenCoordinate
    {
        public double X { get; private set; }
        public double Y { get; private set; }

        public ScreenCoordinate(double screenCoordinateX, double screenCoordinateY) : this()
        {
            X = screenCoordinateX;
            Y = screenCoordinateY;
        }
    }
}
