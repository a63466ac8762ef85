using System;
using System.IO;

namespace CI.HttpClient
{
    /// <summary>
    /// Provide HTTP content based on a stream.
    /// </summary>
    public class StreamContent : IHttpContent
    {
        /// <summary>
        /// The stream is kept by reference, not copied. The caller still owns it and must keep it
        /// open and positioned until it has been sent.
        /// </summary>
        private readonly Stream _stream;
        private readonly string _mediaType;

        /// <summary>
        /// Initializes a new instance of the StreamContent class.
        /// </summary>
        /// <param name="stream">The content used to initialize the StreamContent.</param>
        /// <param name="mediaType">The media type of the content.</param>
        public StreamContent(Stream stream, string mediaType)
        {
            _stream = stream;
            _mediaType = mediaType;
        }

        /// <summary>
        /// How the http content should be read.
        /// </summary>
        public ContentReadAction ContentReadAction => ContentReadAction.Stream;

        /// <summary>
        /// Returns the length of the http content.
        /// </summary>
        public long GetContentLength()
        {
            // Stream.Length needs a seekable stream. A non-seekable stream throws
            // NotSupportedException here.
            return _stream.Length;
        }

        /// <summary>
        /// Returns the type of the document being displayed.
        /// </summary>
        public string GetContentType()
        {
            return _mediaType;
        }

        /// <summary>
        /// Not supported for stream based content.
        /// </summary>
        public byte[] ReadAsByteArray()
        {
            // ContentReadAction reports Stream, so readers are expected to call ReadAsStream
            // instead.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the context data as a stream.
        /// </summary>
        public Stream ReadAsStream()
        {
            // Returns the same instance on every call. Reading advances its position, so a second
            // read starts where the first stopped.
            return _stream;
        }
    }
}
