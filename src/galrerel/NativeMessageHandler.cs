using System.Collections.Generic;
using UnityEngine;

namespace galrerel
{
	/// <summary>
	/// Queues native messages and delivers them to their receivers on the engine loop, one frame
	/// later, from a hidden object that survives scene loads.
	/// </summary>
	public class NativeMessageHandler : MonoBehaviour
	{
		private struct Message
		{
			public INativeMessageReceiver receiver;
			public int messageIdentifier;
			public string moduleIdentifier;
			public string[] messageArguments;
		}

		private static NativeMessageHandler instance;
		private Queue<Message> messages = new Queue<Message>();

		public static void CreateMessage(INativeMessageReceiver receiver, int messageIdentifier, string moduleIdentifier, params string[] messageArguments)
		{
			if (instance == null) {
				GameObject handler = new GameObject(typeof(NativeMessageHandler).Name);
				DontDestroyOnLoad(handler);
				instance = handler.AddComponent<NativeMessageHandler>();
			}
			Message message = new Message();
			message.receiver = receiver;
			message.messageIdentifier = messageIdentifier;
			message.moduleIdentifier = moduleIdentifier;
			message.messageArguments = messageArguments;
			instance.messages.Enqueue(message);
		}

		/// <summary>
		/// Messages created while delivering wait for the next frame.
		/// </summary>
		private void Update()
		{
			for (int count = messages.Count; count > 0; count--) {
				Message message = messages.Dequeue();
				message.receiver.OnNativeMessageReceived(message.messageIdentifier, message.moduleIdentifier, message.messageArguments, null);
			}
		}
	}
}
