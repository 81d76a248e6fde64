/*
 * Round-trips byte arrays through GZip in memory. Compress writes the whole input into a
 * GZipStream over a MemoryStream. Decompress reads a GZipStream back in 4096-byte chunks until
 * Read returns zero.
 */
using System.IO;
using System.IO.Compression;

public class Compression {

    public static byte[] Compress(byte[] raw) {
        using(MemoryStream memory = new MemoryStream()) {
            // leaveOpen is true and the gzip stream is disposed before ToArray runs. This flushes
            // its final block into memory while keeping memory usable.
            using(GZipStream gzip = new GZipStream(memory, CompressionMode.Compress, true)) {
                gzip.Write(raw, 0, raw.Length);
            }
            return memory.ToArray();
        }
    }

    public static byte[] Decompress(byte[] gzip) {
        using(GZipStream stream = new GZipStream(new MemoryStream(gzip),
            CompressionMode.Decompress)) {

            const int size = 4096;
            byte[] buffer = new byte[size];
            using(MemoryStream memory = new MemoryStream()) {
                int count = 0;
                do {
                    // Read may return fewer bytes than asked, so only a count of zero ends the
                    // loop.
                    count = stream.Read(buffer, 0, size);
                    if(count > 0) {
                        memory.Write(buffer, 0, count);
                    }
                }
                while(count > 0);
                return memory.ToArray();
            }
        }
    }
}
