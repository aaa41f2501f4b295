/*
 * Turns incoming push data messages into Android notifications whose taps and buttons reopen
 * MainActivity with extras describing what was received. The messaging service hands each
 * message's data map to SendNotification, which reads the tag, title and body keys and makes sure
 * the notification channel exists. It then builds a notification with the common look and branches
 * on the tag to add a content intent, optional action buttons and group settings before posting
 * it. The notification manager is kept in a property that SendNotification refreshes on every
 * message, and the channel id field ties the channel to every builder. A tag that matches no case
 * produces no notification.
 */
using System;
using AndroidX.Core.App;
using Xamarin.Forms;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Media;
using System.Threading.Tasks;
using System.Collections.Generic;
using Firebase.Messaging;
using Color = Android.Graphics.Color;


namespace jalvoVan.Droid
{
    /// <summary>
    /// Registered as an Android service that receives the messaging event intent, so the platform
    /// delivers incoming push messages to OnMessageReceived.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyMessagingService : FirebaseMessagingService
    {
        // Only the message's data payload is passed on, so the tag, title and body must arrive as
        // data keys for anything to be shown.
        public override async void OnMessageReceived(RemoteMessage message)
        {
            await SendNotification(message.Data);
        }
        /// <summary>
        /// tag id =0.1 registration
        /// tag id =0.2 forgotpassword
        /// tag id =0.3 changepassword
        /// tag id =0.4 otp verification
        /// tag id =2.1 adminwallet Update
        /// tag id =16.1 admin Appointment canceled
        /// tag id =16.2 admin Confailts
        /// tag id =16.3 appointmentcompleted,admin reschudle
        /// tag id =16.4 admin reschedlue set
        /// tag id =16.5 admin reschedule http request
        /// tag id =12.1 Offerapproved
        /// tag id =12.2 Newoffers
        /// tag id =12.3 vendorplan
        /// tag id =12.4 vendor adminrejected
        /// tag id =12.5 vendor registration 
        /// tag id =12.6 Appointment reschedule successfull
        /// tag id =12.7 Appointment reschedule 
        /// tag id =10.1 Mystery shopper service
        /// tag id =10.2 Mystery shopper Appointment rejectd
        /// tag id =10.3 Mystery shopper Appointment completed
        /// tag id =10.4 mystery shopper feedback notification
        /// tag id =8.3 ride approval
        /// tag id =8.4 ride acceptance
        /// tag id =8.1 ride cancelled by admin
        /// tag id =8.5 ride completed
        /// tag id =8.2 ongoing ride cancelled
        /// tag id =7.5 notice message on application status
        /// tag id =7.1 feedback ticket status notification
        /// tag id =7.2 feedback ticket reply from admin
        /// tag id =14.1 verify service request
        /// tag id =15.1 visitor registration
        /// tag id =15.2 Notifying resident that vistor is waiting for entry
        /// tag id =100 chat notification
        /// tag id =10.8 admin service shopper request http request
        /// </summary>
        public async Task SendNotification(IDictionary<string, string> data)
        {

            // TryGetValue leaves each variable null when its key is absent; a null title or body
            // gives a notification without that text, and a null tag matches no case below, so
            // nothing is posted.
            string TagId, title, body;
            data.TryGetValue("tag", out TagId);
            data.TryGetValue("title", out title);
            data.TryGetValue("body", out body);
            // Must run before the switch, because every case posts through this property; it also
            // creates the channel that the builder below names.
            RemoteNotificationManager = GetNotificationManager();
            // The builder carries the shared look (icon, sound, timestamp, big text), and each
            // case only adds its intent, buttons or flags on top of it.
            var notificationBuilder = GetNotificationBuilder(title, body);


            // Tags are compared as exact strings, so "8.1" and "8.10" would be different cases;
            // with no default branch, an unknown tag only refreshes the manager and the message is
            // dropped.
            switch (TagId)
            {
                case "2.1":
                    {
                        // Tapping opens MainActivity with the tag under the Tagid extra, so the
                        // activity can read which kind of message was tapped.
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        // ClearTop closes any activities sitting above an existing MainActivity in
                        // the task instead of stacking a new copy over them.
                        intent.AddFlags(ActivityFlags.ClearTop);
                        // Fixed request code 1 with an intent that differs only in extras makes
                        // Android return the same PendingIntent for every 2.1 message; the only
                        // extra here is the same tag each time.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 1, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        // new Random().Next() gives a non-negative id, so each message posts as
                        // its own notification and replaces an earlier one only if two ids happen
                        // to match.
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;
                    }
                // The six 16.x tags share one handler; the Tagid extra is what tells them apart
                // when the notification is tapped.
                case "16.1":
                case "16.2":
                case "16.3":
                case "16.4":
                case "16.6":
                case "16.5":
                    {
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        // A random request code keeps this PendingIntent separate from those made
                        // for the other 16.x tags, because Android matches PendingIntents by
                        // request code and intent but ignores extras; with one shared code, a
                        // later tag's tap could carry an earlier tag's Tagid.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());

                        
                        break;
                      


                    }
                case "12.1"://accepted offer
                case "12.2"://addnewoffers
                    {
                        // Sent before the notification is built, so subscribers to
                        // RefreshUpcomingAppointments are told even if the user never taps; the
                        // sender is this service and the argument is true.
                        MessagingCenter.Send(this, "RefreshUpcomingAppointments",true);
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        // SetFlags replaces any flags already on the intent instead of adding to
                        // them; on a freshly made intent the result is the same as AddFlags.
                        intent.SetFlags(ActivityFlags.ClearTop);
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;
                    }

                case "12.6"://Successfull Appointment.
                    {
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.SetFlags(ActivityFlags.ClearTop);
                        // Fixed request code 3 is used only by this tag, so this PendingIntent is
                        // not shared with any other case's fixed code.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 3, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;

                    }
                case "12.7"://Reschedule.
                    {
                        // Any key missing from the payload leaves its variable null, and that null
                        // is written into the intent extras as is.
                        string ReqId,AppointmentDateTime, OfferId, VendorId, SBId, Btn1,btn2, OldAppSlotStartTime, OldAppSlotEndTime,oldSlotNumber;
                        data.TryGetValue("appointmentId", out ReqId);
                        data.TryGetValue("oldAppointmentDateTime", out AppointmentDateTime);
                        data.TryGetValue("oldSlotStartTime", out OldAppSlotStartTime);
                        data.TryGetValue("oldSlotEndTime", out OldAppSlotEndTime);
                        data.TryGetValue("oldSlotNumber", out oldSlotNumber);
                        data.TryGetValue("btn1", out Btn1);
                        data.TryGetValue("btn2", out btn2);
                        data.TryGetValue("offerId", out OfferId);
                        data.TryGetValue("vendorId", out VendorId);
                        data.TryGetValue("serviceBuildingMapId", out SBId);
                        // First button: its intent marks AcceptAppointment as Reschedule and
                        // carries the offer, vendor, serviceBuildingMapId and old slot number
                        // along with the request id.
                        Intent okButtonIntent = new Intent(this, typeof(MainActivity));
                        okButtonIntent.PutExtra("oldAppointmentDateTime", AppointmentDateTime);
                        okButtonIntent.PutExtra("offerId", OfferId);
                        okButtonIntent.PutExtra("vendorId", VendorId);
                        okButtonIntent.PutExtra("serviceBuildingMapId", SBId);
                        okButtonIntent.PutExtra("oldSlotNumber", oldSlotNumber);
                        okButtonIntent.PutExtra("AcceptAppointment", "Reschedule");
                        okButtonIntent.PutExtra("Reqid", ReqId);
                        okButtonIntent.AddFlags(ActivityFlags.ClearTop);
                        // Both button intents target MainActivity and differ only in extras, so
                        // random request codes are what keep them apart; with one code Android
                        // would return the same PendingIntent and both buttons would deliver the
                        // first one's extras.
                        PendingIntent okPendingIntent = PendingIntent.GetActivity(this, new Random().Next(), okButtonIntent, PendingIntentFlags.OneShot);
                        // Second button: marks RejectAppointment as Reject and carries the old
                        // date and the old slot start and end times instead of the offer data.
                        Intent cancelButtonIntent = new Intent(this, typeof(MainActivity));
                        cancelButtonIntent.PutExtra("Reqid", ReqId);
                        cancelButtonIntent.PutExtra("oldAppointmentDateTime", AppointmentDateTime);
                        cancelButtonIntent.PutExtra("oldAppSlotStartTime", OldAppSlotStartTime);
                        cancelButtonIntent.PutExtra("oldSlotEndTime", OldAppSlotEndTime);
                        cancelButtonIntent.PutExtra("RejectAppointment", "Reject");
                        cancelButtonIntent.AddFlags(ActivityFlags.ClearTop);
                        PendingIntent cancelPendingIntent = PendingIntent.GetActivity(this, new Random().Next(), cancelButtonIntent, PendingIntentFlags.OneShot);

                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);

                        // Fixed code 28 serves the plain tap; its only extra is the tag, which is
                        // the same for every 12.7 message.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 28, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        // Ongoing keeps the notification from being swiped away, so it stays until
                        // its body is tapped, which auto-cancel then dismisses, or until code
                        // cancels it; pressing a button alone does not remove it.
                        notificationBuilder.SetOngoing(true);
                        // Button labels come from the btn1 and btn2 payload values, so the sender
                        // decides the wording; each button fires its own PendingIntent built
                        // above.
                        notificationBuilder.AddAction(new Random().Next(), Btn1, okPendingIntent).AddAction(new Random().Next(), btn2, cancelPendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;



                    }
            
                case "10.1":
                    {
                        //New Mystery shopper request

                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        // Fixed request code 4 is unique to this tag among the cases here.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 4, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }

                case "10.5":
                    {
                        //Mystery shopping service completed by shopper
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        // A random request code, like the 16.x cases, so this tap intent never
                        // comes back as a PendingIntent made for another message.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
           
                // 8.1, 8.5 and 8.6 share the plain tap handler; the random request code below
                // keeps their Tagid extras from being merged into one PendingIntent.
                case "8.1"://new Ride cancelled from admin
                case "8.5"://Ride request completed
                case "8.6":
                    {
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "8.7":
                    {
                        //Driver Chat notification
                        string chatAdminWwid, driverRideId;
                        // The chat admin and ride ids read here are added to the tap intent so
                        // MainActivity receives them along with the tag.
                        data.TryGetValue("chatAdminWwid", out chatAdminWwid);
                        data.TryGetValue("driverRideId", out driverRideId);
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.PutExtra("chatAdminWwid", chatAdminWwid);
                        intent.PutExtra("driverRideId", driverRideId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 7, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "8.2":
                    {
                        //Active Cancel Notification has a call action
                        string ReqId, CallNum;
                        data.TryGetValue("id", out ReqId);
                        data.TryGetValue("call", out CallNum);
                        // The Call button's intent carries the request id and the number under
                        // Callnum; unlike the other intents it gets no ClearTop flag, and it uses
                        // fixed request code 8.
                        Intent okButtonIntent = new Intent(this, typeof(MainActivity));
                        okButtonIntent.PutExtra("Reqid", ReqId);
                        okButtonIntent.PutExtra("Callnum", CallNum);

                        PendingIntent okPendingIntent = PendingIntent.GetActivity(this, 8, okButtonIntent, PendingIntentFlags.OneShot);
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        // The only action here given a drawable resource, call_icon, as its icon;
                        // it sits beside the tap intent on the same notification.
                        notificationBuilder.AddAction(Resource.Drawable.call_icon, "Call", okPendingIntent);

                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;



                    }
                case "8.3"://Ride Aprrove request
                    {
                        string ReqId,Btn1,Btn2;
                        data.TryGetValue("id", out ReqId);
                        data.TryGetValue("btn1", out Btn1);
                        data.TryGetValue("btn2", out Btn2);
                        // The first button's intent carries Start=ongoing and the second's
                        // Cancel=cancelled, both with the request id, so the two can be told apart
                        // by which extra is present.
                        Intent acceptButtonIntent = new Intent(this, typeof(MainActivity));
                        acceptButtonIntent.PutExtra("Reqid", ReqId);
                        acceptButtonIntent.PutExtra("Start", "ongoing");
                        acceptButtonIntent.AddFlags(ActivityFlags.ClearTop);
                        PendingIntent acceptPendingIntent = PendingIntent.GetActivity(this, new Random().Next(), acceptButtonIntent, PendingIntentFlags.OneShot);
                        Intent cancelButtonIntent = new Intent(this, typeof(MainActivity));
                        cancelButtonIntent.PutExtra("Reqid", ReqId);
                        cancelButtonIntent.PutExtra("Cancel", "cancelled");
                        cancelButtonIntent.AddFlags(ActivityFlags.ClearTop);
                        PendingIntent cancelPendingIntent = PendingIntent.GetActivity(this, new Random().Next(), cancelButtonIntent, PendingIntentFlags.OneShot);

                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);

                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        // Labels come from btn1 and btn2 in the payload; each button fires one of
                        // the two PendingIntents built above.
                        notificationBuilder.AddAction(new Random().Next(), Btn1, acceptPendingIntent).AddAction(new Random().Next(), Btn2, cancelPendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }

                case "8.4"://Ride Request accepted
                    {
                        string ReqId, Btn1, Btn2,PickUpTime, PickUpLocId, DropLocId;
                        data.TryGetValue("id", out ReqId);
                        data.TryGetValue("btn1", out Btn1);
                        data.TryGetValue("btn2", out Btn2);
                        data.TryGetValue("pickupTime", out PickUpTime);
                        data.TryGetValue("pickUpLocationId", out PickUpLocId);
                        data.TryGetValue("dropLocationId", out DropLocId);
                        // The approve intent carries Approve=Approved with the pickup time and the
                        // pickup and drop location ids read above, plus the request id.
                        Intent approveButtonIntent = new Intent(this, typeof(MainActivity));
                        approveButtonIntent.PutExtra("Approve", "Approved");
                        approveButtonIntent.PutExtra("PickUpTime", PickUpTime);
                        approveButtonIntent.PutExtra("PickUpLocId", PickUpLocId);
                        approveButtonIntent.PutExtra("DropLocId", DropLocId);

                        approveButtonIntent.PutExtra("Reqid", ReqId);
                        approveButtonIntent.AddFlags(ActivityFlags.ClearTop);
                        // Immutable without OneShot means either button's intent can be sent more
                        // than once while the notification is still showing, unlike the OneShot
                        // intents in the other cases.
                        PendingIntent approvePendingIntent = PendingIntent.GetActivity(this, new Random().Next(), approveButtonIntent, PendingIntentFlags.Immutable);
                        Intent rejectButtonIntent = new Intent(this, typeof(MainActivity));
                        // The reject intent carries only Reject=rejected and the request id,
                        // without any pickup details.
                        rejectButtonIntent.PutExtra("Reject", "rejected");
                        rejectButtonIntent.PutExtra("Reqid", ReqId);
                        rejectButtonIntent.AddFlags(ActivityFlags.ClearTop);
                        PendingIntent rejectPendingIntent = PendingIntent.GetActivity(this, new Random().Next(), rejectButtonIntent, PendingIntentFlags.Immutable);

                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);

                        // Fixed code 27 for the plain tap; its only extra is the tag, which is the
                        // same for every 8.4 message.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 27, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        notificationBuilder.AddAction(new Random().Next(), "Accept ride", approvePendingIntent).AddAction(new Random().Next(), "Reject ride", rejectPendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }


                case "7.5":
                    {
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);

                        // Fixed request code 14; the tag is the only extra, so reusing one
                        // PendingIntent across 7.5 messages loses nothing.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 14, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "7.1":
                    {
                        //New Ticket Notification for newadmin
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);

                        // Fixed request code 19, distinct from the other cases' fixed codes.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 19, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "7.2":
                    {
                        //feedback ticket reply from administrator
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);

                        // Fixed request code 51 for the feedback reply tap intent.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 51, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "14.1":
                    {
                        //visitormessage
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        // Fixed request code 16; 14.1, 15.1 and 15.2 use 16, 17 and 18, so each
                        // keeps its own PendingIntent.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 16, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "15.1":
                    {
                        //Edited Visitor Notification:New Visitor Request
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        // Fixed request code 17, one above the 14.1 case.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 17, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "15.2":
                    {
                        //Visitor Reached
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        // Fixed request code 18, one above the 15.1 case.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 18, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "100"://chat notification
                    {
                        string admin,groupId;
                        // The admin and group ids from the payload go into the tap intent so the
                        // tap can lead to that chat group.
                        data.TryGetValue("adminWwid", out admin);
                        data.TryGetValue("groupId", out groupId);
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.PutExtra("adminWwid", admin);
                        intent.PutExtra("groupId", groupId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), intent, PendingIntentFlags.OneShot);
                        // Each chat notification is posted in the same group and flagged as its
                        // summary, so Android may bundle it with other notifications of that
                        // group.
                        notificationBuilder.SetGroup("EatingGroupChat").SetGroupSummary(true);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "11.1":
                    {
                        //Demote event staff
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        // Fixed request code 23; the next case uses 24.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 23, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
                case "11.2":
                    {
                        //Delete event staff
                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("Tagid", TagId);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        // Fixed request code 24, the last of the fixed codes used in this switch.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(this, 24, intent, PendingIntentFlags.OneShot);
                        notificationBuilder.SetContentIntent(pendingIntent);
                        RemoteNotificationManager.Notify(new Random().Next(), notificationBuilder.Build());
                        break;


                    }
            }
        }
        // Returns the system notification manager, and on Android 8.0 and later also registers the
        // channel that every builder in this class posts to.
        private NotificationManager GetNotificationManager()
        {
            var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            if (Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                // Importance, lights, lockscreen visibility and vibration are fixed when the
                // channel is first created; later calls with the same id do not change them, so
                // repeating this on every message is harmless.
                NotificationChannel NotifChannel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, "Notification Channel", NotificationImportance.Default);
                NotifChannel.Description = "My own channel";
                NotifChannel.EnableLights(true);
                NotifChannel.LightColor = (int)Color.Blue;
                NotifChannel.LockscreenVisibility = NotificationVisibility.Public;
                // Pattern {0, 500}: no delay, then vibrate for 500 ms.
                NotifChannel.SetVibrationPattern(new long[] { 0, 500 });
                notificationManager.CreateNotificationChannel(NotifChannel);
            }
            return notificationManager;
        }
        private NotificationCompat.Builder GetNotificationBuilder(string title, string body)
        {
            // The channel id must match the one created in GetNotificationManager, or on Android
            // 8.0 and later the notification has no valid channel to post to.
            NotificationCompat.Builder builder = new NotificationCompat.Builder(this, NOTIFICATION_CHANNEL_ID);
            // Lollipop and later get the status-bar icon tinted with the accent colour; earlier
            // versions fall back to the app icon without a tint.
            if (Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                builder.SetSmallIcon(Resource.Drawable.ic_stat_name);
                builder.SetColor(Color.ParseColor("#2196F3"));
            }
            else
            {
                builder.SetSmallIcon(Resource.Mipmap.appicon);
            }
            // AutoCancel removes the notification when its body is tapped, and the timestamp is
            // the current time in Unix milliseconds; priority, sound and vibration set here only
            // apply below Android 8.0, where the channel does not govern them; BigTextStyle
            // repeats the body so long text can expand.
            builder.SetAutoCancel(true).SetWhen(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()).SetContentTitle(title)
                .SetContentText(body).SetPriority((int)NotificationPriority.High)
                .SetVibrate(new long[] { 500 })
                .SetSound(RingtoneManager.GetActualDefaultRingtoneUri(this, RingtoneType.Notification))
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(body));
            return builder;

        }
        // Uses the application context rather than this service; it removes every notification
        // this app has posted through CancelAll and then cancels the given id as well.
        public void CancelNotification(int id)
        {
            NotificationManagerCompat notificationManager = NotificationManagerCompat.From(Android.App.Application.Context);
            notificationManager.CancelAll();
            notificationManager.Cancel(id);
        }
        public ISharedPreferencesEditor PreferencesEditor { get; set; }
        // Opened when the service object is constructed, in private mode, from the application
        // context rather than the service itself.
        public ISharedPreferences Preferences { get; set; } = Android.App.Application.Context.GetSharedPreferences("IntelSmartCampusNotificationList", FileCreationMode.Private);
        // Assigned by SendNotification on every message and null until the first message arrives.
        public NotificationManager RemoteNotificationManager { get; set; }
        // Shared by the channel created in GetNotificationManager and by every builder; both must
        // use this same value so notifications land on the configured channel.
        readonly string NOTIFICATION_CHANNEL_ID = "com.intel.smartbuilding21400";
        public static readonly string NOTIFICATION_REPLY = "NotificationReply";

    }
}
