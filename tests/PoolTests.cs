/*
 * Checks the static ListPool and ObjectPool: a Put returns the object, a Get hands it back, and an
 * empty object pool calls its filler. It also covers the bulk Put overloads.
 */
using System.Collections.Generic;
using Xunit;

public class PoolTests
{
    /// <summary>
    /// Each test uses its own element type, so the static pools of different cases do not share
    /// storage.
    /// </summary>
    class Listed { }
    class Pooled { public int n; }
    class Filled { }

    [Fact]
    public void PutObjectsComeBackAndTheFillerFillsAnEmptyPool()
    {
        List<Listed> list = ListPool<Listed>.Get();
        List<Listed> kept = list;
        list.Add(new Listed());
        // A Put through ref also sets the caller's variable to null.
        ListPool<Listed>.Put(ref list);
        Assert.Null(list);
        // The pool hands back the list that was put in, not the argument, and that list then holds
        // one item.
        Assert.Same(kept, ListPool<Listed>.Get(new List<Listed> { new Listed() }));
        Assert.Single(kept);

        Pooled item = new Pooled(), first = item;
        ObjectPool<Pooled>.Put(ref item);
        Assert.Null(item);
        Assert.Same(first, ObjectPool<Pooled>.Get());

        int asked = 0;
        List<Filled> made = new List<Filled>();
        // When the pool is empty, Get calls the filler with a count, and the filler puts that many
        // new objects into the pool.
        ObjectPool<Filled>.SetPoolFiller(n => {
            asked += n;
            for (int i = 0; i < n; i++) { made.Add(new Filled()); ObjectPool<Filled>.Put(made[i]); }
        });
        for (int i = 0; i < ObjectPool<Filled>.FILL_RATE; i++)
            Assert.Contains(ObjectPool<Filled>.Get(), made);
        // One fill supplies FILL_RATE objects, so the filler is asked for exactly that many in
        // total across the loop's Gets.
        Assert.Equal(ObjectPool<Filled>.FILL_RATE, asked);
    }

    [Fact]
    public void BulkPutsPoolEveryItemAndEmptyTheirCollection()
    {
        List<Listed> inner = new List<Listed> { new Listed() };
        List<List<Listed>> outer = new List<List<Listed>> { inner, null };
        // A bulk Put pools every non-null list, skips the null entry and leaves the outer list
        // empty.
        ListPool<Listed>.Put(outer);
        Assert.Empty(outer);
        Assert.Same(inner, ListPool<Listed>.Get());

        Pooled a = new Pooled { n = 1 };
        List<Pooled> items = new List<Pooled> { a, null };
        // The reset action runs on each pooled item, which brings n back to 0.
        ObjectPool<Pooled>.Put(items, p => p.n = 0);
        Assert.Empty(items);
        Assert.Equal(0, a.n);
        Assert.Same(a, ObjectPool<Pooled>.Get());
    }
}
