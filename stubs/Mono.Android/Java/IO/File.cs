// Stand-in of Mono.Android (the Android host), written for this project: a Java file over .NET's file system.
namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child))
        {
        }

        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child))
        {
        }

        public string AbsolutePath { get; }

        /// <summary>
        /// Always the full path in this stub, unlike Java's getPath, which gives the path as it was
        /// passed in.
        /// </summary>
        public string Path => AbsolutePath;

        public string Name => System.IO.Path.GetFileName(AbsolutePath);

        public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);

        public File ParentFile => Parent == null ? null : new File(Parent);

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);

        public bool IsDirectory => System.IO.Directory.Exists(AbsolutePath);

        public long Length() => System.IO.File.Exists(AbsolutePath) ? new System.IO.FileInfo(AbsolutePath).Length : 0;

        /// <summary>Creates the file when it does not exist; false when it already does.</summary>
        public bool CreateNewFile()
        {
            if (Exists()) return false;
            try
            {
                System.IO.File.Create(AbsolutePath).Dispose();
            }
            catch (System.IO.IOException e)
            {
                throw new IOException(e.Message);
            }
            return true;
        }

        public bool Mkdirs()
        {
            System.IO.Directory.CreateDirectory(AbsolutePath);
            return true;
        }

        public bool Delete()
        {
            // A directory is deleted with all its contents here, unlike Java, whose delete fails
            // on a directory that is not empty.
            if (System.IO.File.Exists(AbsolutePath)) System.IO.File.Delete(AbsolutePath);
            else if (System.IO.Directory.Exists(AbsolutePath)) System.IO.Directory.Delete(AbsolutePath, true);
            else return false;
            return true;
        }

        public override string ToString() => AbsolutePath;
    }
}
