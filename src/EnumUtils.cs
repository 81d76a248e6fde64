using System;
using System.Collections.Generic;
using System.Linq;

public static class EnumUtils {
    /// <summary>
    /// Every value of the enum T, in declaration order.
    /// </summary>
    public static IEnumerable<T> List<T>() {
        return Enum.GetValues(typeof(T)).Cast<T>();
    }
}
