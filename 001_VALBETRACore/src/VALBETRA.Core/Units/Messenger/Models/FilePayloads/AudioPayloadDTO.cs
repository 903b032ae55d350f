/*
 * Serializable description of an audio attachment, holding its code, a duration as a whole number
 * and an optional description.
 */
namespace VALBETRA.Core.Units.Messenger.Models.FilePayloads
{
    public class AudioPayloadDTO : IPayloadDTO
    {
        public string Code { get; set; }

        public int Duration { get; set; }

        public string Description { get; set; }

        public AudioPayloadDTO(string code, int duration, string description)
        {
            Code = code;
            Duration = duration;
            Description = description;
        }

        /// <summary>
        /// Leaves all three properties at their defaults.
        /// </summary>
        public AudioPayloadDTO()
        {

        }
    }
}
