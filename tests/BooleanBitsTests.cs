/*
 * Checks BooleanBits set operations, its string form, and how operations are bounded by numBits.
 */
using Xunit;

public class BooleanBitsTests
{
    [Fact]
    public void SetOperationsCombineBitsAndStringFormRoundTrips()
    {
        BooleanBits a = new BooleanBits("1100"), b = new BooleanBits("1010");
        // The string's character i is bit i, so 1100 | 1010 = 1110, then & 0111 = 0110, ^ 1010 =
        // 1100, and removing b's bits leaves 0100.
        a.Or(b);
        Assert.Equal("1110", a.ToString());
        a.And(new BooleanBits("0111"));
        Assert.Equal("0110", a.ToString());
        a.Xor(b);
        Assert.Equal("1100", a.ToString());
        a.Subtract(b);
        Assert.Equal("0100", a.ToString());
        // Bit 0 comes first in the string; any character but '1' is false.
        Assert.Equal(5u, new BooleanBits("1x1").booleanBits);
    }

    [Fact]
    public void OperationsStopAtTheShorterNumBitsAndKeepHigherBits()
    {
        // b has all four low bits set, but numBits = 2 lets the Or reach only bits 0 and 1, so
        // "0001" becomes "1101".
        BooleanBits a = new BooleanBits("0001"), b = new BooleanBits(0xFu) { numBits = 2 };
        a.Or(b);
        Assert.Equal("1101", a.ToString());
        // Bits 4 and 5 lie beyond a's four bits, so the Xor flips only the low four bits (0x30 ^
        // 0xF = 0x3F) and leaves the high ones.
        a.booleanBits = 0x30;
        a.Xor(new BooleanBits(0xFu));
        Assert.Equal(0x3Fu, a.booleanBits);
    }
}
