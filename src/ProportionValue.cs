using System;
using System.Collections.Generic;
using System.Linq;

public class ProportionValue<T> {
    public double Proportion { get; set; }
    public T Value { get; set; }
}

public static class ProportionValue {
    private static Random random = new Random();

    public static ProportionValue<T> Create<T>(double proportion, T value) {
        return new ProportionValue<T> {
            Proportion = proportion,
            Value = value
        };
    }

    /// <summary>
    /// Chooses an item from the collection at random taking into account the
    /// proportion each item should be selected.
    /// </summary>
    /// <typeparam name="T">The type of item to select.</typeparam>
    /// <param name="collection">The collection to select from.</param>
    /// <returns>A randomly selected item.</returns>
    public static T ChooseByRandom<T>(this IEnumerable<ProportionValue<T>> collection) {
        double rnd = random.NextDouble();

        foreach (ProportionValue<T> item in collection) {
            if (rnd < item.Proportion) return item.Value;
            rnd -= item.Proportion;
        }

        throw new InvalidOperationException(
            "The proportions in the collection do not add up to 1.");
    }
}
