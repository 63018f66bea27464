// Stand-in for Xamarin.Essentials' permission prompt and file picker: the portable build of the
// served package throws for both, as they are the phone's own dialogs.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public static class Permissions
    {
        public class Camera
        {
        }

        /// <summary>
        /// The user allows.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public static class FilePicker
    {
        /// <summary>
        /// Reads the chosen file's path from one line of standard input; an empty line or no input
        /// is a cancel.
        /// </summary>
        public static Task<FileResult> PickAsync()
        {
            string path = Console.ReadLine();
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new FileResult(path));
        }
    }
}
