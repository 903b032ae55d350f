/*
 * Holds one STOMP frame: a command, a body and a header dictionary read and written through the
 * indexer.
 */
using System.Collections.Generic;
using System.Text;

namespace VALBETRA.Core.Units.Network.Stomp
{
    public class StompMessage
    {
        private readonly Dictionary<string, string> _headers;

        public StompMessage(string command)
            : this(command, string.Empty)
        {
        }

        public StompMessage(string command, string body)
            : this(command, body, new Dictionary<string, string>())
        {
        }

        internal StompMessage(string command, string body, Dictionary<string, string> headers)
        {
            Command = command;
            Body = body;
            _headers = headers;

            // Overwrites content-length with the body's UTF-8 byte count, even when headers are
            // passed in: body "é" gives "2", an empty body gives "0".
            this["content-length"] = Encoding.UTF8.GetByteCount(body).ToString();
        }

        /// <summary>
        /// Returns the live dictionary, so changes made through it alter this frame.
        /// </summary>
        public Dictionary<string, string> Headers => _headers;
        public string Body { get; private set; }
        public string Command { get; private set; }

        public string this[string header]
        {
            get
            {
                // A missing header reads as an empty string instead of throwing; the setter adds
                // or replaces.
                if (!_headers.ContainsKey(header))
                {
                    return string.Empty;
                }

                return _headers[header];
            }
            set
            {
                _headers[header] = value;
            }
        }
    }
}
