/*
 * A LinearLayout that adds no behaviour to its base class.
 */
using Android.Content;
using Android.Widget;

namespace Shared
{
    class MiddleLinearLayout : LinearLayout
    {
        public MiddleLinearLayout(Context context) : base(context)
        {
        }
    }
}
