/*
 * Relays scanner broadcasts into Xamarin.Forms: for each configured extra key, a non-empty string
 * value is published through MessagingCenter as a "ScanReceived" message.
 */
using System;
using Android.Content;

namespace TELROTRA.Droid
{
    [global::Android.Content.BroadcastReceiver]
    public class ScanBroadcastReceiver : BroadcastReceiver
    {
        string[] mExtras;

        public ScanBroadcastReceiver() : base() { }

        public ScanBroadcastReceiver(string[] extras) : base()
        {
            mExtras = extras;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // Keys are checked in array order, so an intent carrying two listed keys sends two
            // messages.
            foreach (var item in mExtras)
            {
                var tempStr = intent.GetStringExtra(item);
                if (!string.IsNullOrEmpty(tempStr))
                {
                    Xamarin.Forms.MessagingCenter.Send<System.Object, string>(this, "ScanReceived", tempStr);
                }
            }
        }
    }
}
