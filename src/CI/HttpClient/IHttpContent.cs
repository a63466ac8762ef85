using System.IO;

namespace CI.HttpClient
{
	/// <summary>
	/// Content of an HTTP request, read as a byte array or as a stream.
	/// </summary>
	public interface IHttpContent
	{
		ContentReadAction ContentReadAction { get; }
		
		long GetContentLength();
		
		string GetContentType();
		
		byte[] ReadAsByteArray();
		
		Stream ReadAsStream();
	}
}
