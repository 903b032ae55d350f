// Stand-in for the Xamarin.Essentials package, written for this project. The device's picker is the system's chooser,
// a dialog on the current activity that lists the files of the device's Download folder (storage/emulated/0/Download):
// a tap on one (the list List) answers it, the back key or Cancel (button2) answers as a user who cancelled (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Widget;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => _name == other._name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
    }

    public class FilePickerFileType
    {
        /// <summary>
        /// The file types given here are dropped, so every file is listed whatever the options ask;
        /// Xamarin.Essentials keeps them and the picker filters by them.
        /// </summary>
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
        }
    }

    public class PickOptions
    {
        public FilePickerFileType FileTypes { get; set; }
    }

    public static class FilePicker
    {
        /// <summary>
        /// The options are ignored, and an in-app dialog over the Download folder stands in for the
        /// system document picker that Xamarin.Essentials opens.
        /// </summary>
        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            var activity = Platform.CurrentActivity;
            if (activity == null) return Task.FromResult<FileResult>(null);
            var folder = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(x => x, StringComparer.Ordinal).ToArray() : new string[0];
            var picked = new TaskCompletionSource<FileResult>();
            var dialog = new Dialog(activity);
            var content = new LinearLayout(activity) { Orientation = Orientation.Vertical };
            content.AddView(new TextView(activity) { Id = Android.Resource.Id.Title, Text = "Download" });
            var list = new LinearLayout(activity) { Id = Android.Resource.Id.List, Orientation = Orientation.Vertical };
            foreach (var file in files)
            {
                var row = new TextView(activity) { Text = Path.GetFileName(file), Clickable = true };
                row.Click += (sender, e) =>
                {
                    dialog.Dismiss();
                    picked.TrySetResult(new FileResult(file));
                };
                list.AddView(row);
            }
            content.AddView(list);
            var cancel = new Button(activity) { Id = Android.Resource.Id.Button2, Text = "Cancel" };
            cancel.Click += (sender, e) => dialog.Cancel();
            content.AddView(cancel);
            dialog.SetContentView(content);
            dialog.CancelEvent += (sender, e) => picked.TrySetResult(null);
            new Handler(Looper.MainLooper).Post(dialog.Show);
            return picked.Task;
        }
    }
}
