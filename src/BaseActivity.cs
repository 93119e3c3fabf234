/*
 * Keeps the app's shared state in step with its activity and turns Android's callback-style
 * permission and contact-picker answers into calls on actions the app passes in. OnCreate records
 * the activity and the screen size in Application, where other code reads them. Each permission
 * request gets a fresh request code, and its action waits in a dictionary until
 * OnRequestPermissionsResult takes it out and calls it. A contact pick comes back through
 * OnActivityResult under code 48, and its name and number go to Contacts.ContactAction.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Runtime;

namespace Shared
{
    /// <summary>
    /// The app's main activity. It asks for permissions and reads the phone that the contact
    /// picker returns.
    /// </summary>
    [Activity]
    public class BaseActivity : Activity
    {
        public static bool IsEnnableGPS;
        internal const int ContactsRequestCode = 48;
        private readonly Dictionary<int, Action<bool>> mPermissionActions = new Dictionary<int, Action<bool>>();
        /// <summary>
        /// Codes start at 100 and grow by one per request, so each pending request has its own key
        /// in mPermissionActions. For example, the first two requests get 100 and 101.
        /// </summary>
        private int mNextPermissionRequestCode = 100;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Application.GetRealHeight divides by CurrentHeight's design value and multiplies by
            // it, so these must be set before any page scales its sizes.
            Application.Activity = this;
            Application.CurrentWidth = Resources.DisplayMetrics.WidthPixels;
            Application.CurrentHeight = Resources.DisplayMetrics.HeightPixels;
        }

        /// <summary>
        /// Answers true at once when the permission is held; otherwise asks for it and answers
        /// with the user's choice.
        /// </summary>
        public void SetPermission(Action<bool> action, string permission)
        {
            // A held permission is answered synchronously, and nothing is stored.
            if (CheckSelfPermission(permission) == Permission.Granted)
            {
                action?.Invoke(true);
                return;
            }
            int requestCode = mNextPermissionRequestCode++;
            // The action is stored before the request goes out, so an answer that arrives at once
            // still finds it.
            mPermissionActions[requestCode] = action;
            RequestPermissions(new[] { permission }, requestCode);
        }

        public void SetContactsPermission(Action<bool> action)
        {
            SetPermission(action, Android.Manifest.Permission.ReadContacts);
        }

        public void SetCamera(Action<bool> action)
        {
            SetPermission(action, Android.Manifest.Permission.Camera);
        }

        public void SetImagePermission(Action<bool> action)
        {
            SetPermission(action, Android.Manifest.Permission.ReadExternalStorage);
        }

        public void SetGPSLocationPermission(Action<bool> action)
        {
            SetPermission(action, Android.Manifest.Permission.AccessFineLocation);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Remove both finds and forgets the action, so a repeated answer for the same code
            // calls nothing, and an unknown code is ignored.
            if (mPermissionActions.Remove(requestCode, out var action))
            {
                // SetPermission asks for one permission, so only the first result counts. An empty
                // result array counts as denied.
                action?.Invoke(grantResults.Length > 0 && grantResults[0] == Permission.Granted);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only a successful pick under the contacts code that carries a URI goes on. Other
            // codes, cancels and empty data end here.
            if (requestCode != ContactsRequestCode || resultCode != Result.Ok || data?.Data == null)
            {
                return;
            }
            // The picked phone row: its display name and its number.
            ICursor cursor = ContentResolver.Query(data.Data, new[] { "display_name", "data1" }, null, null, null);
            // With no cursor or no row, ContactAction is not called.
            if (cursor != null && cursor.MoveToFirst())
            {
                string name = cursor.GetString(cursor.GetColumnIndex("display_name"));
                string number = cursor.GetString(cursor.GetColumnIndex("data1"));
                cursor.Close();
                Contacts.ContactAction?.Invoke(name, number);
            }
        }
    }
}
