/*
 * Callback for a finished WWW download that hands back the originating request, plus a tag for
 * text or image content.
 */
using UnityEngine;

namespace TeltaNix.Http
{
    public interface IWWWResponse
    {
        void OnWWWResponse(WWWRequest request, WWW www);
    }

    public enum WWWRequestContentType
    {
        Text = 0,
        Image = 1
    }
}
