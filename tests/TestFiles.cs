using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

// The engines keep their state in static fields, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class TestFiles
    {
        /// <summary>A new empty folder for one test's files.</summary>
        public static string NewFolder()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string dir = Path.Combine(Path.GetTempPath(), "fe2d-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The numbers of one line of a comma-separated output file.</summary>
        public static double[] Row(string file, int line)
        {
            string[] f = File.ReadAllLines(file)[line].Split(',');
            return Array.ConvertAll(f, s => double.Parse(s, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>Private members of the program's classes, reached as the tests need them.</summary>
    static class Reflect
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Get<T>(T o, string field) => typeof(T).GetField(field, Any).GetValue(o);

        public static void Set<T>(T o, string field, object value) => typeof(T).GetField(field, Any).SetValue(o, value);

        public static void Call<T>(T o, string method, params object[] args) => typeof(T).GetMethod(method, Any).Invoke(o, args);
    }
}
