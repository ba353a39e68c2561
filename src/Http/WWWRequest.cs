namespace TeltaNix.Http
{
    /// <summary>
    /// One queued request for WWWManager; requestTime is how many tries it has left.
    /// </summary>
    public class WWWRequest
    {
        public string url;
        public IWWWResponse response;
        public WWWRequestContentType contentType;
        public int requestTime;
    }
}
