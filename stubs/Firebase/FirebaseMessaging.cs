// Stand-in for the Firebase Messaging plug-in (not its code). There is no push server here: the
// handlers are kept and nothing raises them.
using System;

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public string From { get; set; }
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }
		public TokenReceivedEventArgs(string token) { Token = token; }
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }
		public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}
