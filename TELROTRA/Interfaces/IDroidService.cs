using System.Data;
using System.Threading.Tasks;

namespace TELROTRA.Interfaces
{
    /// <summary>
    /// What the shared code asks of the Android head; the head registers its implementation with
    /// DependencyService and Global_Variable.DroidSvr gets it.
    /// </summary>
    public interface IDroidService
    {
        Task<DataSet> ExecuteWebService_PDA(string procName, string[] paramName, object[] paramValue, string[] outCursor);
        double CalculateWidth(string text);
        void PlayAudioFile(Sound sound);
        void EnterKeyboard();
        string GetPublicDownloadPath();
        Task InstallApp(string path);
        Task<bool> AskForRequiredPermission();
        void ShowToast(string msg);
    }
}
