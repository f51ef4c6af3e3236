namespace TELROTRA
{
    /// <summary>
    /// The two sounds the terminal plays: OK after a good scan or save, NG with every message box.
    /// </summary>
    public enum Sound
    {
        OK,
        NG
    }
}
