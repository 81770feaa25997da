/*
 * Supplies five chart points with arguments 0 to 4 and random values, through a static property
 * that keeps a lazy sequence.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Previews.Data
{
    public static class ChartData
    {
        static Random rand = new Random();
        static IEnumerable<ChartPoint> source;

        public static IEnumerable<ChartPoint> DataSource
        {
            // The cached object is the iterator, not a list, so each enumeration reruns
            // GenerateSource and draws new values.
            get { return source ?? (source = GenerateSource()); }
        }

        static IEnumerable<ChartPoint> GenerateSource()
        {
            for (int i = 0; i < 5; i++)
                yield return new ChartPoint() { Argument = i, Value = Math.Round(rand.NextDouble() * 100 + 10, 2) };
        }
    }

    public class ChartPoint
    {
        public int Argument { get; set; }
        public double Value { get; set; }
    }
}
