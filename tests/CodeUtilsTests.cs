/*
 * Checks the three-value CodeUtils.Sort overloads, with and without companion objects and with and
 * without a custom comparer, over every input order.
 */
using Xunit;

public class CodeUtilsTests
{
    [Theory]
    [InlineData(1, 2, 3)]
    [InlineData(1, 3, 2)]
    [InlineData(2, 1, 3)]
    [InlineData(2, 3, 1)]
    [InlineData(3, 1, 2)]
    [InlineData(3, 2, 1)]
    public void EveryOrderSortsAndObjectsStayPaired(int x, int y, int z)
    {
        int a = x, b = y, c = z;
        string oa = "o" + x, ob = "o" + y, oc = "o" + z;
        // Each object has to move with its key, so "oN" always ends up next to the value N.
        CodeUtils.Sort(ref a, ref oa, ref b, ref ob, ref c, ref oc);
        Assert.Equal(new[] { 1, 2, 3 }, new[] { a, b, c });
        Assert.Equal(new[] { "o1", "o2", "o3" }, new[] { oa, ob, oc });

        a = x; b = y; c = z; oa = "o" + x; ob = "o" + y; oc = "o" + z;
        // A reversed comparer sorts the values in descending order.
        CodeUtils.Sort(ref a, ref oa, ref b, ref ob, ref c, ref oc, (p, q) => q.CompareTo(p));
        Assert.Equal(new[] { 3, 2, 1 }, new[] { a, b, c });
        Assert.Equal(new[] { "o3", "o2", "o1" }, new[] { oa, ob, oc });

        a = x; b = y; c = z;
        // This overload sorts the keys without companion objects.
        CodeUtils.Sort(ref a, ref b, ref c);
        Assert.Equal(new[] { 1, 2, 3 }, new[] { a, b, c });
        a = x; b = y; c = z;
        CodeUtils.Sort(ref a, ref b, ref c, (p, q) => q.CompareTo(p));
        Assert.Equal(new[] { 3, 2, 1 }, new[] { a, b, c });
    }
}
