using Android.Content;
using Android.Widget;

namespace Shared
{
    /// <summary>
    /// The native linear layout of a shared view.
    /// </summary>
    class AndroidLinearLayout : LinearLayout
    {
        private View _view;

        public AndroidLinearLayout(Context context, View view) : base(context)
        {
            _view = view;
        }
    }
}
