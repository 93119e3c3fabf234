using System;

namespace Shared
{
    /// <summary>
    /// The running app: its current activity, the screen size and the location callback.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// The screen height that sizes in the pages are written for.
        /// </summary>
        private const int DesignHeight = 1920;

        public static Android.App.Activity Activity { get; set; }

        public static int CurrentWidth { get; set; }

        public static int CurrentHeight { get; set; }

        /// <summary>
        /// Gets each location fix as (longitude, latitude).
        /// </summary>
        public static Action<double, double> LocationAction;

        /// <summary>
        /// Scales a height from the design screen to this one.
        /// </summary>
        public static int GetRealHeight(int height)
        {
            return height * CurrentHeight / DesignHeight;
        }
    }
}
