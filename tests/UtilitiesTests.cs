/*
 * Tests helpers from SYRELIN.Utilities. CachedException collects a primary error and later
 * secondary ones through a ref variable that starts null. Also covered are container search and
 * joining, float comparison with a tolerance, method signature text, number formatting, and
 * resource-backed strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SYRELIN.Utilities;
using Xunit;

namespace SYRELIN.Tests
{
    public class UtilitiesTests
    {
        class FailingDisposable : IDisposable
        {
            /// <summary>
            /// Throws on every call, to give DisposeObject a secondary error to record.
            /// </summary>
            public void Dispose() { throw new IOException("dispose failed"); }
        }

        [Fact]
        public void CachedExceptionGathersPrimaryAndSecondaryErrors()
        {
            CachedException cached = null;
            // With a null cache this call does nothing, and the first Append creates the cache
            // through the ref parameter.
            CachedException.ThrowIfNotNull(cached);
            CachedException.Append(new InvalidOperationException("first"), ref cached);
            // The exception from Dispose is recorded as a secondary error instead of escaping, and
            // the earlier exception stays primary.
            CachedException.DisposeObject(new FailingDisposable(), ref cached);

            Assert.True(cached.IsPrimaryA(typeof(InvalidOperationException)));
            Assert.False(cached.IsPrimaryA(typeof(IOException)));
            // Not only InvalidOperationException, because the secondary IOException is held too.
            Assert.False(cached.IsOnlyA(typeof(InvalidOperationException)));
            Assert.True(cached.SecondaryExceptionContains(typeof(IOException)));
            Assert.True(ExceptionUtils.DoesContainA(typeof(IOException), cached));
            Assert.Contains("first", cached.Message);
            Assert.Contains(FrameworkStrings.CachedExceptionSecondaryErrorTitle + " dispose failed", cached.Message);
            Assert.StartsWith(FrameworkStrings.CachedExceptionPrimaryCallStack, cached.StackTrace);
            // Once the cache is not null, ThrowIfNotNull throws that same instance.
            Assert.Same(cached, Assert.Throws<CachedException>(() => CachedException.ThrowIfNotNull(cached)));
        }

        [Fact]
        public void CachedExceptionWithOneKindIsOnlyThatKind()
        {
            CachedException cached = null;
            CachedException.Append(new IOException("a"), ref cached);
            // FileNotFoundException derives from IOException, so both errors count as IOException
            // and the cache is only that kind.
            CachedException.Append(new FileNotFoundException("b"), ref cached);
            Assert.True(ExceptionUtils.IsOnlyA(typeof(IOException), cached));
            Assert.True(ExceptionUtils.IsPrimarilyA(typeof(IOException), cached));
        }

        [Fact]
        public void ContainerUtilsFindsAndJoins()
        {
            Assert.True(ContainerUtils.Contains(new[] { 1, 2, 3 }, 2));
            Assert.False(ContainerUtils.Contains(new[] { 1, 2, 3 }, 4));
            Assert.True(ContainerUtils.Contains(new Enum[] { DayOfWeek.Monday }, (Enum)DayOfWeek.Monday));
            Assert.Equal("1, 2, 3", ContainerUtils.ToCsvString(new[] { 1, 2, 3 }));
            Assert.Equal("a b", ContainerUtils.ToDelimitedString(new[] { "a", "b" }, " "));
            Assert.Equal("", ContainerUtils.ToCsvString(new int[0]));
        }

        [Fact]
        public void FloatsOneRoundingStepApartAreEffectivelyEqualEitherWay()
        {
            // 1.0000001f is the next float above 1. Both comparisons accept it either way round,
            // but a gap of 0.001 is too wide.
            Assert.True(Utilities.Math.IsEffectivelyGte(1f, 1.0000001f));
            Assert.True(Utilities.Math.IsEffectivelyLte(1.0000001f, 1f));
            Assert.False(Utilities.Math.IsEffectivelyGte(1f, 1.001f));
        }

        /// <summary>
        /// Exists only to be described by BuildMethodSignature, with an open generic parameter and
        /// nested closed generic arguments.
        /// </summary>
        static List<T> Echo<T>(List<T> items, Dictionary<string, List<int>> counts) { return items; }

        [Fact]
        public void SignaturesNameNestedAndOpenGenericArguments()
        {
            // Open T is shown bare, and generic types use short names with angle brackets.
            // Non-generic type arguments appear with full names.
            Assert.Equal("List<T> Echo (List<T> items, Dictionary<System.String, List<System.Int32>> counts)",
                ReflectionUtils.BuildMethodSignature(typeof(UtilitiesTests).GetMethod("Echo", BindingFlags.NonPublic | BindingFlags.Static)));
        }

        [Fact]
        public void NumbersKeepTheirWholeDigitsWhateverTheDecimals()
        {
            // Passing 0 decimals drops the fraction, and the default shows one decimal place.
            Assert.Equal("100", StringUtils.ToString(100, 0));
            Assert.Equal("100.0", StringUtils.ToString(100));
        }

        [Fact]
        public void FrameworkStringsComeFromTheResource()
        {
            string text = FrameworkStrings.ProgrammingError_ValueOutsideRange_nnn(5, 1, 3);
            // The lookup failed if the text contains the missing-key marker, and the numbers show
            // that the placeholders were filled.
            Assert.DoesNotContain("Missing resource key", text);
            Assert.Contains("5", text);
            Assert.Contains("3", text);
            Assert.DoesNotContain("Missing resource key", FrameworkStrings.CachedExceptionSecondaryCallStacksTitle);
        }
    }
}
