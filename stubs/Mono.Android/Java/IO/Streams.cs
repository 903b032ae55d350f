// Stand-in of Mono.Android (the Android host), written for this project: Java's file input stream and I/O
// exceptions, over .NET's files.
namespace Java.IO
{
    public partial class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public partial class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }

    public partial class FileInputStream : Java.Lang.Object
    {
        private readonly System.IO.Stream _stream;

        public FileInputStream(File file)
        {
            if (!System.IO.File.Exists(file.AbsolutePath)) throw new FileNotFoundException(file.AbsolutePath + " (No such file or directory)");
            _stream = System.IO.File.OpenRead(file.AbsolutePath);
        }

        /// <summary>Reads up to count bytes; -1 at the end of the file.</summary>
        public int Read(byte[] b, int off, int len)
        {
            var read = _stream.Read(b, off, len);
            return read == 0 && len > 0 ? -1 : read;
        }

        public void Close() => _stream.Dispose();
    }
}
