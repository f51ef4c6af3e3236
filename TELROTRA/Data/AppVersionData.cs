namespace TELROTRA.Data
{
    /// <summary>
    /// The PDAUpdate entry of update.xml read by ClsModule.CheckVersion.
    /// </summary>
    public class AppVersionData
    {
        public string ReleaseNotes { get; set; }
        public int VersionCode { get; set; }
        public string AppVersion { get; set; }
        public string AndroidPath { get; set; }
    }
}
