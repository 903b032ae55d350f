// A stand-in of the app's backend, written for this project: the file storage. An upload is kept in memory under a
// new code and served back by that code.
using VALBETRA.Core.Units.Associations.Enums;

namespace Backend
{
    internal static class Storage
    {
        public static void Register(BackendServer server)
        {
            server.Map("POST", "storage", "v2/upload", Upload);
            server.Map("GET", "storage", "get", call =>
            {
                StoredFile file = call.World.Files.TryGetValue(call.Arg(0) ?? string.Empty, out StoredFile found) ? found : throw ApiError.NotFound;
                return new FileReply(file.Bytes, file.ContentType);
            }, open: true);
        }

        private static object Upload(Call call)
        {
            StoredFile file = call.Upload ?? throw new ApiError(400, "file_required");
            string code = call.World.NewId("file");
            call.World.Files[code] = file;
            return new VALBETRA.Core.Units.Files.Models.File { Link = code, DocumentType = TypeOf(file) };
        }

        /// <summary>
        /// Keeps an upload (such as a meeting's signed file) under a new code.
        /// </summary>
        public static string Keep(World world, StoredFile file)
        {
            string code = world.NewId("file");
            world.Files[code] = file;
            return code;
        }

        public static DocumentType TypeOf(StoredFile file) =>
            file.ContentType switch
            {
                "image/gif" => DocumentType.GIF,
                "application/pdf" => DocumentType.PDF,
                "application/zip" => DocumentType.ZIP,
                var type when type.StartsWith("image/") => DocumentType.IMG,
                var type when type.Contains("sheet") || type.Contains("excel") => DocumentType.EXCEL,
                _ => DocumentType.DOC,
            };
    }
}
