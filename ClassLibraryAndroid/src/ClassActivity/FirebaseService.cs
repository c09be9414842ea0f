/*
 * Registers a non-exported Android service for Firebase instance-ID events. When the token is
 * refreshed, it reads the current token, writes it to the debug log and passes it to
 * SendRegistrationToServer.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Firebase.Iid;

namespace ClassLibraryAndroid.ClassActivity
{
	[Service(Exported = false), IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
	public class FirebaseService : FirebaseInstanceIdService
	{
		const string TAG = "MyFirebaseIDService";

		public FirebaseService() : base()
		{
		}

		public override void OnTokenRefresh()
		{
			string refreshedToken = FirebaseInstanceId.Instance.Token;
			Log.Debug(TAG, "Refreshed token: " + refreshedToken);
			SendRegistrationToServer(refreshedToken);
		}

		void SendRegistrationToServer(string token)
		{

		}
	}
}
