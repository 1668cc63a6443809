/*
 * These tests cover a pair recipe that names a top file and a bottom file: saving it and reading
 * it back, how one environment setting changes the read, and how reading fails. The reader takes
 * that setting from a file named by the process-wide OBLELOR_ENV_FILE variable. Parallel test runs
 * are switched off for the whole assembly so that one test changing this variable cannot affect
 * another.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Oblelor.RecipeFile.Tests
{
    public class PairRecipeTests
    {
        [Fact]
        public void SaveReadsBackBothNamesAndOneSideOnlyCopiesTop()
        {
            using (TempFolder t = new TempFolder())
            {
                PairRecipeFile p = new PairRecipeFile();
                p.TopName = "A";
                p.BottomName = "B.xcf";
                // Save gets a name with no extension, and the file is read back as f + ".xcf". The
                // top name "A" also comes back as "A.xcf", so the extension is added to names that
                // lack it.
                string f = t.File("pair");
                p.Save(f);

                // With no environment file set, Read keeps the bottom name separate. It still
                // returns true, although ErrMsg is not empty.
                Environment.SetEnvironmentVariable("OBLELOR_ENV_FILE", null);
                PairRecipeFile back = new PairRecipeFile();
                Assert.True(back.Read(f + ".xcf"));
                Assert.Equal("A.xcf", back.TopName);
                Assert.Equal("B.xcf", back.BottomName);
                Assert.NotEqual(string.Empty, back.ErrMsg);

                // An environment file with IsActiveOnlyTop = true makes the same recipe read back
                // with the bottom name replaced by the top name. The finally block clears the
                // variable again, whatever the asserts do.
                Environment.SetEnvironmentVariable("OBLELOR_ENV_FILE", t.File("env.txt", "IsActiveOnlyTop = true\n"));
                try
                {
                    Assert.True(back.Read(f + ".xcf"));
                    Assert.Equal("A.xcf", back.BottomName);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("OBLELOR_ENV_FILE", null);
                }
            }
        }

        [Fact]
        public void UnknownKeyOrMissingFileFails()
        {
            using (TempFolder t = new TempFolder())
            {
                PairRecipeFile p = new PairRecipeFile();
                // A key other than Top or Bottom makes Read return false and name that key in
                // ErrMsg. A file that does not exist also gives false and throws nothing.
                Assert.False(p.Read(t.File("pair.xcf", "Top = A.xcf\nSide = B.xcf\n")));
                Assert.Contains("Side", p.ErrMsg);
                Assert.False(p.Read(t.File("none.xcf")));
            }
        }
    }
}
