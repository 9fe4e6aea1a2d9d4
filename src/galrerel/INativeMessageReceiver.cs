namespace galrerel
{
	/// <summary>
	/// Receives the messages of the native side (see NativeMessageHandler).
	/// </summary>
	public interface INativeMessageReceiver
	{
		void OnNativeMessageReceived(int messageIdentifier, string moduleIdentifier, string[] messageArguments, byte[] binaryData);
	}
}
