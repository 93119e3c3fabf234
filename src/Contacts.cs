/*
 * Asks for contacts permission through the current BaseActivity and, once granted, opens the
 * system picker for a phone-number entry. When permission is refused, ContactAction is called with
 * (null, null).
 */
using System;
using Android.Content;
using Android.Database;

namespace Shared
{
    public static class Contacts
    {
        public static Action<string, string> ContactAction;
        public static void Open()
        {
            (Application.Activity as BaseActivity).SetContactsPermission((bool granted) =>
            {
                if (granted)
                {
                    Intent intent = new Intent();
                    intent.SetAction(Intent.ActionPick);
                    intent.AddCategory(Intent.CategoryDefault);
                    intent.SetType("vnd.android.cursor.dir/phone_v2");
                    // ContactsRequestCode lets the activity's result callback tell this pick apart
                    // from its other requests.
                    Application.Activity.StartActivityForResult(intent, BaseActivity.ContactsRequestCode);
                }
                else
                {
                    ContactAction?.Invoke(null, null);
                }
            });
        }
    }
}
