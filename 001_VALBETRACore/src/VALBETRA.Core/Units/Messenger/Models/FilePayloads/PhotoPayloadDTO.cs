/*
 * Serializable description of a photo attachment: an image code, a format, a description and
 * optional pixel dimensions. PhotoPayload reads Width and Height to size the image.
 */
using VALBETRA.Core.Units.Files.Models;

namespace VALBETRA.Core.Units.Messenger.Models.FilePayloads
{
    public class PhotoPayloadDTO : IPayloadDTO
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public string Format { get; set; }

        /// <summary>
        /// Nullable because the dimensions may be absent. PhotoPayload then keeps its default
        /// height coefficient.
        /// </summary>
        public float? Height { get; set; }

        public float? Width { get; set; }

        /// <summary>
        /// Width and Height are not set by either constructor and stay null unless assigned
        /// afterwards.
        /// </summary>
        public PhotoPayloadDTO(string code, string format, string description = null)
        {
            Code = code;
            Description = description;
            Format = format;
        }

        public PhotoPayloadDTO(string code, string description = null)
        {
            Code = code;
            Description = description;
        }

        public PhotoPayloadDTO()
        {

        }

        public void UpdateProgress(FileUploadProgress progress)
        {
        }
    }
}
