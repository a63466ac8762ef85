/*
 * Checks that StreamContent serves its own stream, not bytes, and reports whole upload percents;
 * the assembly attribute runs every test serially, as they share static game state.
 */
using System;
using System.IO;
using CI.HttpClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HttpContentTests
{
	[Fact]
	public void streamContentIsReadAsItsStreamAndUploadReportsWholePercents()
	{
		MemoryStream stream = new MemoryStream(new byte[] { 1, 2, 3 });
		IHttpContent content = new StreamContent(stream, "application/octet-stream");
		
		Assert.Equal(ContentReadAction.Stream, content.ContentReadAction);
		Assert.Equal(3, content.GetContentLength());
		Assert.Equal("application/octet-stream", content.GetContentType());
		Assert.Same(stream, content.ReadAsStream());
		Assert.Throws<NotSupportedException>(() => content.ReadAsByteArray());
		
		// 999 of 1000 gives 99, not 100: the percent is truncated.
		UploadStatusMessage status = new UploadStatusMessage { ContentLength = 1000, TotalContentUploaded = 999 };
		Assert.Equal(99, status.PercentageComplete);
	}
}
