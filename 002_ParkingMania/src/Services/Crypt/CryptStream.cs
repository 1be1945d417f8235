/*
 * Wraps a stream and XORs every byte with a repeating 8-byte key, so one class both scrambles on
 * write and unscrambles on read. The mode picks one direction: Decrypt allows reading and seeking,
 * Crypt allows only writing. Position, seeking, flushing and length changes go straight to the
 * wrapped stream. The save loader and saver use it with the same key, so a file written in Crypt
 * mode reads back in Decrypt mode.
 */
using System;
using System.IO;

namespace ParkingMania.Services.Crypt
{
    public class CryptStream : Stream
    {
        public CryptStream(Stream stream, CryptMode mode, ulong xorKey) {
            _baseStream = stream;
            _mode = mode;
            // BitConverter turns the ulong into 8 bytes, so the key repeats every 8 positions.
            _xorKey = BitConverter.GetBytes(xorKey);
            // Taken once when decrypting and left at 0 when encrypting; it does not follow later
            // writes.
            _baseStreamLength = _mode == CryptMode.Decrypt ? _baseStream.Length : 0;
        }

        public override bool CanRead { get { return _mode == CryptMode.Decrypt; } }
        
        public override bool CanSeek { get { return _mode == CryptMode.Decrypt; } }

        public override bool CanWrite { get { return _mode == CryptMode.Crypt; } }

        public override long Length { get { return _baseStreamLength; } }

        public override long Position
        { 
            get
            {
                return _baseStream.Position;
            }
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
        /// Encrypts the caller's buffer in place. The key index comes from the stream position, so
        /// a file reads back the same whatever chunks it was written and read in.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            long position = _baseStream.Position;
            for (int i = 0; i < count; i++)
                buffer[offset + i] ^= _xorKey[(position + i) % _xorKey.Length];
            _baseStream.Write(buffer, offset, count);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Position is read before the inner Read moves it. Only the bytes actually read are
            // XORed, byte i with key byte (position+i) mod 8; at position 10 the first byte uses
            // key byte 2.
            long position = _baseStream.Position;
            int read = _baseStream.Read(buffer, offset, count);
            for (int i = 0; i < read; i++)
                buffer[offset + i] ^= _xorKey[(position + i) % _xorKey.Length];
            return read;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _baseStream.Seek(offset, origin);
        }

        private Stream _baseStream;
        
        private CryptMode _mode;

        private Byte[] _xorKey;

        private long _baseStreamLength;
    }
}
