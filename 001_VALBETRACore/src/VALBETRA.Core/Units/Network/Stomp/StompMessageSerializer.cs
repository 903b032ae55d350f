/*
 * Converts STOMP frames to and from the text sent over the WebSocket.
 */
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace VALBETRA.Core.Units.Network.Stomp
{
    public class StompMessageSerializer
    {
        public string Serialize(StompMessage message)
        {
            var sb = new StringBuilder();
            // Frame layout: the command line, one key:value line per header, a blank line, the
            // body, then a NUL terminator.
            sb.Append(message.Command + "\n");

            if (message.Headers != null)
            {
                foreach (var kvp in message.Headers)
                {
                    sb.Append(kvp.Key + ":" + kvp.Value + "\n");
                }
            }

            sb.Append("\n");

            sb.Append(message.Body);

            sb.Append('\0');

            return sb.ToString();
        }

        public StompMessage Deserialize(string message)
        {
            var reader = new StringReader(message);

            var command = reader.ReadLine();

            var headers = new Dictionary<string, string>();
            var temp = reader.ReadLine();
            // Header lines end at the first empty line, which separates them from the body, or at
            // the end of the input.
            while (!string.IsNullOrEmpty(temp))
            {
                var parts = temp.Split(':');
                // Only lines that split into exactly two parts are kept, so a value containing a
                // colon is dropped; a later duplicate key overwrites an earlier one.
                if (parts.Length == 2)
                {
                    headers[parts[0].Trim()] = parts[1].Trim();
                }

                temp = reader.ReadLine() ?? string.Empty;
            }

            var body = reader.ReadToEnd();
            // Strips the trailing NUL and line breaks so the body matches what Serialize appended.
            body = body.TrimEnd('\r', '\n', '\0');

            return new StompMessage(command, body, headers);
        }
    }
}
