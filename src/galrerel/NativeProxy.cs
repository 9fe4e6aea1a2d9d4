namespace galrerel
{
	/// <summary>
	/// The handle given to the native side, through which it answers the receiver.
	/// </summary>
	public class NativeProxy
	{
		private readonly INativeMessageReceiver receiver;

		private NativeProxy(INativeMessageReceiver receiver)
		{
			this.receiver = receiver;
		}

		public static NativeProxy Create(INativeMessageReceiver receiver)
		{
			return new NativeProxy(receiver);
		}
	}
}
