namespace OlapFramework.Utils.Download
{
	/// <summary>
	/// Reports download progress: bytes read so far and the expected total.
	/// </summary>
	public delegate void EventHandlerDownloadProgressChanged(long aReadBytes, long aTotalBytes);
}
