/*
 * An immutable upload outcome: a message and a numeric status code, set once.
 */
namespace VALBETRA.Core.Units.Files.Models
{
    public class FileUploadResponse
    {
        public FileUploadResponse(string message, int statusCode)
        {
            Message = message;
            StatusCode = statusCode;
        }

        public string Message { get; }

        public int StatusCode { get; }
    }
}
