namespace TeltaNix.Window
{
    /// <summary>
    /// This is a separate type from TeltaNix.DiffuseX.ResponseCode, although the values match.
    /// </summary>
    public enum ResponseCode
    {
        YES = 0,
        NO = 1
    }

    public interface IWindowResponse
    {
        void OnWindowResponse(int windowId, ResponseCode response);
    }
}
