namespace Shared
{
    public static class DensityUtil
    {
        /// <summary>
        /// Turns density-independent pixels into screen pixels.
        /// </summary>
        public static int Dip2Px(float dpValue)
        {
            return (int)(dpValue * Android.Content.Res.Resources.System.DisplayMetrics.Density + 0.5f);
        }
    }
}
