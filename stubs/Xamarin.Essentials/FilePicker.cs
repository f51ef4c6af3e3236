// Stand-in for Xamarin.Essentials FilePicker / FileResult: the device's file chooser. The device
// program's `file PATH` command (or a test) sets FilePicker.NextPickPath before the app opens the
// picker; PickAsync returns that file once and clears it. Null means the user cancelled.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class PickOptions
    {
        public string PickerTitle { get; set; }
    }

    public static class FilePicker
    {
        static string next;
        public static string NextPickPath { get => Volatile.Read(ref next); set => Volatile.Write(ref next, value); }

        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            var path = Interlocked.Exchange(ref next, null);
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
        public string FileName => Path.GetFileName(FullPath);
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }
}
