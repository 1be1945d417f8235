using System;
using System.IO;

namespace ParkingMania.Services.Crypt
{
    public class CryptStream : Stream
    {
        /// <summary>
        /// The key's 8 bytes are used in little- or big-endian order depending on the platform.
        /// </summary>
        public CryptStream(Stream stream, CryptMode mode, ulong xorKey) {
            _baseStream = stream;
            _mode = mode;
            _xorKey = BitConverter.GetBytes(xorKey);
            // Length is captured once at construction and reads 0 in write mode.
            _baseStreamLength = _mode == CryptMode.Read ? _baseStream.Length : 0;
        }

        public override bool CanRead { get { return _mode == CryptMode.Read; } }
        
        public override bool CanSeek { get { return _mode == CryptMode.Read; } }

        public override bool CanWrite { get { return _mode == CryptMode.Write; } }

        public override long Length { get { return _baseStreamLength; } }

        public override long Position
        { 
            set
            {
                _baseStream.Position = value;
            }
        }

        public override void Flush() { 
            _baseStream.Flush();
        }

        public override void SetLength(long value) {
            _baseStream.SetLength(value);
        }

        /// <summary>
        /// Encrypts the caller's buffer in place. The key index comes from the buffer offset, not
        /// the stream position, so chunked writes only match a single full write when offsets line
        /// up.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            for (int i = 0; i < count; i++)
                buffer[offset + i] ^= _xorKey[(offset + i) % _xorKey.Length];
            _baseStream.Write(buffer, offset, count);
        }

        private Stream _baseStream;
        
        private CryptMode _mode;

        private Byte[] _xorKey;

        private long _baseStreamLength;
    }
}
