// Stand-in of Mono.Android (the Android host), written for this project: a message digest (SHA-256) over .NET's
// hashes. Glide would make one for each cache key; here nothing is cached, so none is made outside the stand-ins.
using System.Security.Cryptography;

namespace Java.Security
{
    public partial class MessageDigest : Java.Lang.Object
    {
        private readonly IncrementalHash _hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);

        internal MessageDigest()
        {
        }

        /// <summary>
        /// Unlike Java's MessageDigest, nothing here returns the digest.
        /// </summary>
        public void Update(byte[] input) => _hash.AppendData(input);
    }
}
