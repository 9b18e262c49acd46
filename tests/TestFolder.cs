using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SYRELIN.Tests
{
    /// <summary>
    /// A fresh working folder for a test: the program keeps its data in the current directory.
    /// </summary>
    sealed class TestFolder : IDisposable
    {
        readonly string _previous = Environment.CurrentDirectory;
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "syrelin-" + Guid.NewGuid().ToString("N"));

        public TestFolder()
        {
            Directory.CreateDirectory(Path);
            Environment.CurrentDirectory = Path;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _previous;
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
