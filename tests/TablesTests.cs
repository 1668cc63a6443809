/*
 * Tests the folder listings of recipe and config files, plus the stock table, RDL2 list and user
 * text files. Most tests save to a TempFolder, read the file back and check the values, the order
 * and the lines the reader skips.
 */
using System;
using System.IO;
using Xunit;

namespace Oblelor.RecipeFile.Tests
{
    public class ListingTests
    {
        [Fact]
        public void ListsRecipesAndConfigsByExactExtension()
        {
            using (TempFolder t = new TempFolder())
            {
                t.File("a.xcf", ""); t.File("b.xcf", ""); t.File("c.cfg", ""); t.File("d.cfgx", "");
                // Only exact extensions count, so "d.cfgx" is not taken as a ".cfg" file. An empty
                // folder gives 0 and a missing one gives −1.
                Assert.Equal(2, new OblelorRecipeList().GetList(t.Path));
                Assert.Equal(1, new OblelorConfigList().GetList(t.Path));
                // File with no text only builds the path, so the folder is created here.
                Assert.Equal(0, new OblelorRecipeList().GetList(Directory.CreateDirectory(t.File("empty")).FullName));
                Assert.Equal(-1, new OblelorConfigList().GetList(Path.Combine(t.Path, "missing")));
            }
        }
    }

    public class StockTableTests
    {
        [Fact]
        public void SavesAndReadsBackRowsAndSkipsOtherLines()
        {
            using (TempFolder t = new TempFolder())
            {
                StockTableFile st = new StockTableFile();
                st.Add(new StockTableItem { DV = 4, RP = 2, BL = 5, GM = 1 });
                st.Add(new StockTableItem { DV = 8, RP = 3, BL = 6, GM = 2 });
                string f = t.File("stock.txt");
                st.Save(f);
                // A StockTable line with three values and a line with another key are appended so
                // the test can check that the reader skips them.
                File.AppendAllText(f, "StockTable = 1,2,3\nOther = 1,2,3,4\n");

                StockTableFile back = new StockTableFile(f);
                back.Load(f);
                // The constructor already loads the file and Load runs again, yet the count stays
                // 2, so Load does not add to rows already held.
                Assert.Equal(2, back.Count);
                back.InitIndex();
                Assert.Equal(4, back.CurrentStockTable().DV);
                // NextIndex moves to the second row and returns its index.
                Assert.Equal(1, back.NextIndex());
                StockTableItem row = back.CurrentStockTable();
                Assert.Equal(new[] { 8, 3, 6, 2 }, new[] { row.DV, row.RP, row.BL, row.GM });
            }
        }

        [Fact]
        public void CalculateGivesPitchGapAndEfficiency()
        {
            // Worked case: DV 2, RP 2, BL 5 and GM 0, with factors 1000, 1 and 1000, give pitch
            // 2.5, gap pitch 100, gap 0, VP 5 and efficiency 1.
            StockTableItem it = new StockTableItem { DV = 2, RP = 2, BL = 5, GM = 0, Def1 = 1000, Def2 = 1, Def3 = 1000 };
            it.Calculate();
            Assert.Equal(2.5, it.PP, 9);
            Assert.Equal(100, it.GP, 9);
            Assert.Equal(0, it.GG, 9);
            Assert.Equal(5, it.VP, 9);
            Assert.Equal(1, it.EF, 9);
        }

        [Fact]
        public void MissingFileThrows()
        {
            Assert.Throws<Oblelor.McLibs.FileNotFoundException>(() => new StockTableFile("/nonexistent/stock.txt"));
        }
    }

    public class Rdl2Tests
    {
        [Fact]
        public void SavesAndReadsBackListAndFactorsInDescendingOrder()
        {
            using (TempFolder t = new TempFolder())
            {
                string f = t.File("rdl2.txt", "100\n300\n0\nabc\n200\nDef1=10.5\nDef2=2\nDef3=128\nOffTime=20\n");
                Rdl2File r = new Rdl2File();
                // A new Rdl2File already holds entries, so Clear runs before Load to keep only the
                // file's entries.
                r.Clear();
                r.Load(f);
                // RdlDef is the product of the three factors: 10.5 × 2 × 128.
                Assert.Equal(10.5 * 2 * 128, r.RdlDef, 9);
                // The list is kept in descending order and the 0 and "abc" lines are dropped, so
                // the last entry is 100, the smallest.
                Assert.Equal(100, r.GetLastRDL2());
                Assert.Equal(100, new Rdl2File(f).GetLastRDL2());

                string f2 = t.File("rdl2b.txt");
                r.Save(f2);
                Rdl2File back = new Rdl2File();
                back.Clear();
                back.Load(f2);
                Assert.Equal(new[] { 10.5, 2, 128 }, new[] { back.Def1, back.Def2, back.Def3 });
                Assert.Equal(300, back.SearchRDL2(300));
                // SearchRDL2 gives the largest entry not above its argument, so 250 finds 200.
                Assert.Equal(200, back.SearchRDL2(250));
                Assert.True(back.CheckOffTime(19.5));
                // With OffTime 20, a value of 19.5 passes the plain check but fails the EDi check.
                Assert.False(back.CheckOffTimeForEDi(19.5));
            }
        }
    }

    public class UsrTextTests
    {
        [Fact]
        public void SavesAndReadsBackEntries()
        {
            using (TempFolder t = new TempFolder())
            {
                UsrTextData u = new UsrTextData();
                Assert.True(u.Add("Lot", "A12"));
                Assert.True(u.Add("Note", "two words"));
                // An empty key is refused.
                Assert.False(u.Add("", "x"));
                string f = t.File("usr.txt");
                u.Save(f);

                UsrTextData back = new UsrTextData();
                back.Load(f);
                Assert.Equal(2, back.Count);
                Assert.Contains("Lot = A12", back.ToString());
                // A value containing a space is written in quotes.
                Assert.Contains("Note = \"two words\"", back.ToString());

                string f2 = t.File("usr2.txt");
                back.Save(f2);
                UsrTextData again = new UsrTextData();
                again.Load(f2);
                Assert.Contains("Note = \"two words\"", again.ToString());
                again.Load(t.File("usr3.txt", "Lot = B7\n"));
                // Load replaces the earlier entries instead of adding to them.
                Assert.Equal("Lot = B7" + Environment.NewLine, again.ToString());
            }
        }
    }
}
