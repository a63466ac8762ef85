/*
 * Holds byte counts for upload progress and derives a whole-number percentage complete from them.
 */
namespace CI.HttpClient
{
    public class UploadStatusMessage
    {
        public UploadStatusMessage() { }

        public long ContentLength { get; set; }
        public long TotalContentUploaded { get; set; }
        public long ContentUploadedThisRound { get; set; }
        /// <summary>
        /// Divides in double and truncates, so 512 of 2048 bytes gives 25, not integer-division 0.
        /// </summary>
        public int PercentageComplete => (int) ((double) TotalContentUploaded / ContentLength * 100);
    }
}
