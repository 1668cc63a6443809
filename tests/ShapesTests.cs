/*
 * Exercises the mark shapes, the mark list, light settings, polygon clipping, the area scale
 * reader and the hole list. Each test builds objects in memory or in a TempFolder and checks them
 * through their public results. Copy constructors and CopyFrom are checked for giving equal but
 * separate objects. Reads are checked both for the values they keep and for the exceptions they
 * raise.
 */
using System;
using System.Collections.Generic;
using Oblelor.McLibs;
using Xunit;

namespace Oblelor.RecipeFile.Tests
{
    public class MarkShapeTests
    {
        [Fact]
        public void ReportsEachShapeTypeAndTextForm()
        {
            Assert.Equal(MarkShapeConstant.FreeMark, new CircleMarkShape(1, 2, 3, 0).getShapeType());
            Assert.Equal(MarkShapeConstant.RingMark, new RingMarkShape(1, 2, 0, 4, 0).getShapeType());
            Assert.Equal(MarkShapeConstant.BoxMark, new BoxMarkShape(1, 2, 2, 3, 3, 0).getShapeType());
            Assert.Equal(MarkShapeConstant.ArcMark, new ArcMarkShape(0, 0, 1, 0, 90).getShapeType());
            Assert.Equal(MarkShapeConstant.LineMark, new LineMarkShape(0, 0, 1, 1).getShapeType());
            Assert.Equal(MarkShapeConstant.Unknown, new PolygonShape().getShapeType());
            // The text form does not echo the constructor arguments in order: for (1, 2, 3, 0) it
            // is expected to read "2, 3, 2, 0" after the type name.
            Assert.Equal("FreeMark = 2, 3, 2, 0", new CircleMarkShape(1, 2, 3, 0).ToString());
        }

        [Fact]
        public void EqualsComparesTypeThenValues()
        {
            CircleMarkShape c = new CircleMarkShape(1, 2, 3, 0);
            Assert.True(c.Equals(new CircleMarkShape(c)));
            Assert.False(c.Equals(new CircleMarkShape(1, 2, 4, 0)));
            // Shapes of different types compare false in both directions, so Equals looks at the
            // type before any values.
            Assert.False(new LineMarkShape(0, 0, 1, 1).Equals(new PolygonShape()));
            Assert.False(new PolygonShape().Equals(new LineMarkShape(0, 0, 1, 1)));
        }

        [Fact]
        public void MarkListCopyKeepsTheSourceValues()
        {
            MarkList src = new MarkList();
            src.Shapes.Add(new CircleMarkShape(1.5, 2, 3, 1));
            src.Shapes.Add(new RingMarkShape(0.5, 2, 10, 6, 1));
            src.Shapes.Add(new BoxMarkShape(0.5, 2, 3, 4, 5, 1));
            src.Shapes.Add(new ArcMarkShape(1, 2, 3, 10, 90));
            MarkList copy = new MarkList();
            copy.CopyFrom(src);
            Assert.Equal(4, copy.Shapes.Count);
            for (int i = 0; i < 4; i++) Assert.True(copy.Shapes[i].Equals(src.Shapes[i]));
            // The values are equal but the instances differ, so CopyFrom copies each shape rather
            // than sharing its reference.
            Assert.NotSame(src.Shapes[0], copy.Shapes[0]);
        }

        [Fact]
        public void LightInfoChecksChannelAndRange()
        {
            LightInfo li = new LightInfo(0, 50);
            li[1] = 50;
            // Four channels are written in index order; channel 1 holds 50 and the channels never
            // set print as 0.
            Assert.Equal("L = 0, 50, 0, 0", li.ToString("L"));
            // Channel 0 rejects 51 after construction with (0, 50). The copy still rejects 60, so
            // the limit is carried over by CopyFrom along with the values.
            Assert.Throws<InvalidValueException>(() => li[0] = 51);
            Assert.Throws<IndexOutOfRangeException>(() => li[4] = 1);
            LightInfo copy = new LightInfo();
            copy.CopyFrom(li);
            Assert.Equal(50, copy[1]);
            Assert.Throws<InvalidValueException>(() => copy[0] = 60);
        }

        [Fact]
        public void PolygonClipKeepsPointsInsideTheRegion()
        {
            PolygonShape p = new PolygonShape();
            p.Vertices.Add(new OblelorPointD(-1, 0.5));
            p.Vertices.Add(new OblelorPointD(2, 0.5));
            PolygonShape copy = new PolygonShape(p);
            // Only the copy is clipped, and the original keeps x = -1 afterwards, so the copy
            // constructor duplicates the vertex list.
            copy.Clip(new OblelorRegionD(0, 0, 1, 1));
            Assert.Equal(-1, p.Vertices[0].X);
            foreach (OblelorPointD v in copy.Vertices)
            {
                Assert.InRange(v.X, 0, 1);
                Assert.InRange(v.Y, 0, 1);
            }
            Assert.False(copy.Equals(p));

            PolygonShape triangle = new PolygonShape();
            triangle.Vertices.Add(new OblelorPointD(2, 0));
            triangle.Vertices.Add(new OblelorPointD(8, 0));
            triangle.Vertices.Add(new OblelorPointD(15, 5));
            // Worked case: the edge (8, 0) to (15, 5) leaves x = 10 at y = 10/7, and the edge (15,
            // 5) to (2, 0) comes back at t = 5/13, where y = 5 − 25/13. The corner beyond x = 10
            // is replaced by these two crossings, so three vertices become four, with the return
            // crossing last.
            triangle.Clip(new OblelorRegionD(0, -100, 10, 100));
            Assert.Equal(4, triangle.Vertices.Count);
            Assert.Equal(10, triangle.Vertices[3].X);
            Assert.Equal(5 - 25.0 / 13, triangle.Vertices[3].Y, 9);
        }
    }

    public class AreaScaleTests
    {
        [Fact]
        public void ReadsAreasZonesAndCornersAndKeepsEachLineOnce()
        {
            using (TempFolder t = new TempFolder())
            {
                string f = t.File("area.txt",
                    "AreaRegion 1 = 0, 0, 20, 20\n   \n# areas\n" +
                    "AreaRegion 0 = 0, 0, 100, 100\n" +
                    "GroupTransform 1 = 0, 0, 50, 50\n" +
                    "LocalZone 1, 2 = 1, 2, 3, 4\n" +
                    "LocalOffset 1,2 = 0.5 0.3\n" +
                    "LocalScale 1,2 = 1.01 0.99\n" +
                    "LocalRotate 1,2 = 0.2\n" +
                    "LocalScale 0, 3, 1 = 1.5 1.5\n" +
                    "Corner 0, 1, 1 = 9, 8\n");
                AreaScaleFile a = new AreaScaleFile();
                a.Read(f);
                // Each count is one past the highest index read. Areas 0 and 1 give 2, group 3
                // from the three-index LocalScale line gives 4, and zone 2 gives 3.
                Assert.Equal(new[] { 2, 4, 3 }, new[] { a.MaxAreaCount, a.MaxGroupCount, a.MaxZoneCount });
                Assert.Equal(1.5, a.ZoneAlignScale[0, 3, 1].X);
                Assert.Equal(100, a.AreaRegion[0].Max.X);
                Assert.Equal(20, a.AreaRegion[1].Max.X);
                Assert.Equal(50, a.GroupTransform[1].Max.Y);
                // A two-index key such as "LocalZone 1, 2" lands in area 0, while "LocalScale 0,
                // 3, 1" names area, group and zone. The blank line and the "#" line are skipped.
                Assert.Equal(4, a.ZoneAlignRegion[0, 1, 2].Max.Y);
                Assert.Equal(0.3, a.ZoneAlignOffset[0, 1, 2].Y);
                Assert.Equal(0.99, a.ZoneAlignScale[0, 1, 2].Y);
                Assert.Equal(0.2, a.ZoneAlignRotate[0, 1, 2].Y);
                Assert.Equal(9, a.ZoneAlignMark[0, 3].X);
                // GetParam keeps the raw text lines, and a line read once appears there once.
                Assert.Single(a.GetParam, l => l.StartsWith("LocalOffset"));
            }
        }

        [Fact]
        public void MissingFileAndBadLineThrow()
        {
            using (TempFolder t = new TempFolder())
            {
                // The library's own FileNotFoundException is expected here, not the System.IO one.
                Assert.Throws<Oblelor.McLibs.FileNotFoundException>(() => new AreaScaleFile().Read(t.File("none.txt")));
                string f = t.File("bad.txt", "AreaRegion 0 = 0, 0, x, 100\n");
                Exception e = Assert.Throws<Exception>(() => new AreaScaleFile().Read(f));
                // A value that is not a number fails with a plain Exception whose message names
                // the line, here "lines:1".
                Assert.Contains("lines:1", e.Message);
            }
        }
    }

    public class AlignHoleInfoTests
    {
        [Fact]
        public void CopyIsDeepAndTextListsTheHoles()
        {
            AlignHoleInfo h = new AlignHoleInfo();
            h.AddPosition(new OblelorPointD(1, 2), new List<int> { 3, 4 });
            AlignHoleInfo copy = new AlignHoleInfo(h);
            // Moving the copy's point leaves the source at (1, 2), so the copy is deep.
            copy.HolePos[0].SetXY(5, 6);
            Assert.Equal(1, h.HolePos[0].X);
            Assert.Contains("Hole pos[0] = 1.0000, 2.0000", h.ToString());
            Assert.Equal(new[] { 3, 4 }, h.HoleNoToArray()[0]);
            Assert.Equal(2, h.HolePosToArray()[0].Y);
            // An empty list still prints its count line.
            Assert.Equal("Num of meas. points = 0" + Environment.NewLine, new AlignHoleInfo().ToString());
        }
    }
}
