// Stand-in for the Xamarin.Essentials package, written for this project. A desktop process shows no
// picker: PickAsync answers as a user who cancelled (null).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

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
        public static Task<FileResult> PickAsync(PickOptions options = null) => Task.FromResult<FileResult>(null);
    }
}
