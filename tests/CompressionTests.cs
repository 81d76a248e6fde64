/*
 * Checks that Compression round-trips 10000 random bytes, which the test name says is more than
 * one read chunk.
 */
using System;
using Xunit;

public class CompressionTests
{
    [Fact]
    public void DataLongerThanOneReadChunkRoundTrips()
    {
        byte[] raw = new byte[10000];
        // The fixed seed makes the random input the same on every run.
        new Random(7).NextBytes(raw);
        byte[] packed = Compression.Compress(raw);
        Assert.NotEqual(raw, packed);
        Assert.Equal(raw, Compression.Decompress(packed));
    }
}
