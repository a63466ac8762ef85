namespace CI.HttpClient
{
	/// <summary>
	/// How the content of a request is to be read.
	/// </summary>
	public enum ContentReadAction
	{
		Stream,
		ByteArray
	}
}
