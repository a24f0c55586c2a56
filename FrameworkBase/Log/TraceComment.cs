namespace FrameworkBase.Log
{
	/// <summary>
	/// Standard messages of <see cref="Tracer.Write(System.Diagnostics.TraceLevel, string, string)"/> at a method's entry and exit.
	/// </summary>
	public static class TraceComment
	{
		public const string Enter = "Enter";
		public const string Entering = "Entering";
		public const string Exit = "Exit";
		public const string Exiting = "Exiting";
	}
}
