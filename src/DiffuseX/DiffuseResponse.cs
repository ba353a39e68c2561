/*
 * Defines a yes/no code with a callback interface that receives it, plus enums naming seven panel
 * kinds and nine thumbnail placements.
 */
namespace TeltaNix.DiffuseX
{
    /// <summary>
    /// This mirrors TeltaNix.Window.ResponseCode but is a distinct type.
    /// </summary>
    public enum ResponseCode
    {
        YES = 0,
        NO = 1
    }

    public interface DiffuseResponse
    {
        void OnDiffuseResponse(ResponseCode code);
    }

    public enum PanelType
    {
        AboutUs = 0,
        Like = 1,
        Rate = 2,
        Advise = 3,
        Interstitial = 4,
        CopySucceed = 5,
        GetNew = 6
    }

    /// <summary>
    /// Values run 100 to 108 in reading order from top-left to bottom-right, so a 0 to 8 grid index
    /// needs 100 added before casting.
    /// </summary>
    public enum ThumbPosition
    {
        TOP_LEFT = 100,
        TOP_CENTER = 101,
        TOP_RIGHT = 102,
        CENTER_LEFT = 103,
        CENTER = 104,
        CENTER_RIGHT = 105,
        BOTTOM_LEFT = 106,
        BOTTOM_CENTER = 107,
        BOTTOM_RIGHT = 108
    }
}
