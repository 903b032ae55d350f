/*
 * Message content with a name and a raw string form, a text rendering through GetTextString, and
 * an Update method that takes a new payload string.
 */
namespace VALBETRA.Core.Units.Messenger.Models.Payloads
{
    public interface IPayload
    {
        string Name { get; }

        string RawPayload { get; }

        string GetTextString();

        void Update(string payload);
    }
}
