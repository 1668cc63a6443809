/*
 * Loads a text file of area regions, group transforms, per-zone alignment regions, offsets,
 * scales, rotations, centers and corner marks into arrays indexed by area, group and zone. Read
 * makes two passes over the file. The first pass only finds the largest area, group and zone
 * indices; MyInit then allocates every array one larger than those, and the second pass parses
 * values into the slots. Lines with the recognised keywords are also kept as raw text in param,
 * which GetParam exposes and copyList can swap out. A failure during either pass is rethrown with
 * the file name and line counter.
 */
using Oblelor.McLibs;
using System;
using System.Collections.Generic;
using System.IO;

namespace Oblelor.RecipeFile
{
    public class AreaScaleFile
    {
        #region member value
        /// <summary>
        /// Raw text of recognised lines. Read clears it, adds AreaRegion lines in the first pass
        /// and GroupTransform and Local lines in the second, so AreaRegion lines come first
        /// whatever their place in the file.
        /// </summary>
        private List<string> param = new List<string>();
        /// <summary>
        /// Returns the live list, not a copy, so changes made by the caller show up here.
        /// </summary>
        public List<string> GetParam
        {
            get { return param; }
        }

        /// <summary>
        /// One region per group, indexed by the group number on each GroupTransform line; tokens 2
        /// and 3 go to Min and tokens 4 and 5 go to Max.
        /// </summary>
        public OblelorRegionD[] GroupTransform = new OblelorRegionD[1]; //for 06xx
        /// <summary>
        /// Counts GroupTransform lines read by the second pass; a repeated group index is counted
        /// again.
        /// </summary>
        public int GroupTransformCnt = 0;

        /// <summary>
        /// After Read, entry g holds the zone index from the last LocalZone line for group g, not a
        /// number of zones; groups with no such line stay 0.
        /// </summary>
        public int[] ZoneAlignRegionCnt = new int[1]; // for 06xx()
        /// <summary>
        /// Indexed [area, group, zone] and filled from LocalZone lines; the offset, scale, rotate
        /// and center arrays below use the same indexing.
        /// </summary>
        public OblelorRegionD[,,] ZoneAlignRegion = new OblelorRegionD[1, 1, 1]; //for 07xx
        public OblelorXYD[,,] ZoneAlignOffset = new OblelorXYD[1, 1, 1]; //for 02xx
        public OblelorXYD[,,] ZoneAlignScale = new OblelorXYD[1, 1, 1]; //for 02xx
        public OblelorXYD[,,] ZoneAlignRotate = new OblelorXYD[1, 1, 1]; //for 02xx
        public OblelorXYD[,,] ZoneAlignCenter = new OblelorXYD[1, 1, 1]; //for 02xx

        /// <summary>
        /// Indexed by area and filled from AreaRegion lines, with tokens 2 to 5 passed to the
        /// four-number region constructor.
        /// </summary>
        public OblelorRegionD[] AreaRegion = new OblelorRegionD[1]; //for 00xx
        /// <summary>
        /// Four slots per area after MyInit, chosen by the two flags on each Corner line.
        /// </summary>
        public OblelorXYD[,] ZoneAlignMark = new OblelorXYD[1, 1]; //for 05xx(1zone align)
        //for looping
        public int MaxAreaCount = 1;
        /// <summary>
        /// Read sets these to the largest index found plus one, so they are array sizes, not
        /// maximum indices. A file with no indexed lines gives 1.
        /// </summary>
        public int MaxGroupCount = 1;
        public int MaxZoneCount = 1;
        #endregion

        #region method
        /// <summary>
        /// Replaces every array with one sized to the given counts and fills each slot with a new
        /// default object. ZoneAlignMark gets four corner slots per area. GroupTransformCnt is
        /// reset and ZoneAlignRegionCnt is zeroed, so nothing from an earlier load survives.
        /// </summary>
        public void MyInit(int areaCount, int groupCount, int zoneCount)
        {
            AreaRegion = new OblelorRegionD[areaCount];
            ZoneAlignRegion = new OblelorRegionD[areaCount, groupCount, zoneCount];
            ZoneAlignOffset = new OblelorXYD[areaCount, groupCount, zoneCount];
            ZoneAlignScale = new OblelorXYD[areaCount, groupCount, zoneCount];
            ZoneAlignRotate = new OblelorXYD[areaCount, groupCount, zoneCount];
            ZoneAlignCenter = new OblelorXYD[areaCount, groupCount, zoneCount];
            ZoneAlignMark = new OblelorXYD[areaCount, 4];
            GroupTransform = new OblelorRegionD[groupCount];

            for (int i = 0; i < areaCount; i++)
            {
                for (int j = 0; j < groupCount; j++)
                {
                    // Filled inside the area loop, so with areaCount 0 the group entries stay
                    // null; otherwise the allocation from the last area is the one kept.
                    GroupTransform[j] = new OblelorRegionD();
                    for (int k = 0; k < zoneCount; k++)
                    {
                        ZoneAlignRegion[i, j, k] = new OblelorRegionD();
                        ZoneAlignOffset[i, j, k] = new OblelorXYD();
                        ZoneAlignScale[i, j, k] = new OblelorXYD();
                        ZoneAlignRotate[i, j, k] = new OblelorXYD();
                        ZoneAlignCenter[i, j, k] = new OblelorXYD();
                    }
                }
            }

            for (int j = 0; j < areaCount; j++)
            {
                for (int k = 0; k < 4; k++)
                {
                    ZoneAlignMark[j, k] = new OblelorXYD();
                }
            }

            GroupTransformCnt = 0;
            ZoneAlignRegionCnt = new int[groupCount];
        }

        public void Read(string name)
        {
            // These characters are passed to StrToken as separators. The token counts tested below
            // assume that the key, each index and each value come out as one token.
            char[] spliter = new char[] { '=', ' ', ',', ':', '\n', '\t', '\r' };

            param.Clear();

            // File check
            try
            {
                // This check sits outside the wrapping try below, so anything it throws reaches
                // the caller unchanged, without the line-number message.
                FileUtil.Exists(name);
            }
            catch (Oblelor.McLibs.FileNotFoundException err)
            {
                throw err;
            }

            // Line counter for the error message. The for-loop increment also runs after skipped
            // blank lines, so the counter matches the 1-based line number within whichever pass
            // failed.
            int i = 1;

            // Starting at 0 and adding one after the pass means a file with no indexed lines still
            // gets arrays of size 1.
            MaxAreaCount = 0;
            MaxGroupCount = 0;
            MaxZoneCount = 0;
            try
            {
                string sbuffer;
                using (StreamReader infile = new StreamReader(name))
                {
                    List<string> tokenString;
                    for (; ; i++)
                    {
                        sbuffer = infile.ReadLine();

                        if (sbuffer == null)
                            break;

                        if (sbuffer == string.Empty)
                        {
                            continue;
                        }
                        tokenString = OblelorStringToken.StrToken(sbuffer, spliter);

                        // A line that tokenises to nothing is skipped, like a blank line.
                        if (tokenString.Count == 0)
                            continue;

                        // Every line that names a group or zone sizes the arrays. The short form of
                        // LocalOffset, LocalScale and LocalCenter has five tokens (group, zone, x,
                        // y), of LocalZone seven and of LocalRotate four; the long form adds a
                        // leading area index.
                        int shortCount = (tokenString[0] == "LocalZone") ? 7 : (tokenString[0] == "LocalRotate") ? 4 : 5;
                        if (tokenString[0] == "LocalOffset" || tokenString[0] == "LocalScale" || tokenString[0] == "LocalCenter" ||
                            tokenString[0] == "LocalZone" || tokenString[0] == "LocalRotate")
                        {
                            // Token counts other than the short or long form add nothing to the
                            // sizes, and the second pass sets no values from those lines either.
                            if (tokenString.Count == shortCount)
                            {
                                // An index that is not an integer throws here, in the first pass,
                                // before any array is reallocated.
                                if (MaxGroupCount < int.Parse(tokenString[1]))
                                    MaxGroupCount = int.Parse(tokenString[1]);

                                if (MaxZoneCount < int.Parse(tokenString[2]))
                                    MaxZoneCount = int.Parse(tokenString[2]);
                            }
                            else if (tokenString.Count == shortCount + 1)
                            {
                                if (MaxAreaCount < int.Parse(tokenString[1]))
                                    MaxAreaCount = int.Parse(tokenString[1]);

                                if (MaxGroupCount < int.Parse(tokenString[2]))
                                    MaxGroupCount = int.Parse(tokenString[2]);

                                if (MaxZoneCount < int.Parse(tokenString[3]))
                                    MaxZoneCount = int.Parse(tokenString[3]);
                            }
                        }
                        else if (tokenString[0] == "GroupTransform")
                        {
                            // GroupTransform lines add only to the group size; no area index is
                            // read from them.
                            if (MaxGroupCount < int.Parse(tokenString[1]))
                                MaxGroupCount = int.Parse(tokenString[1]);
                        }
                        else if (tokenString[0] == "Corner" || tokenString[0] == "AreaRegion")
                        {
                            // AreaRegion lines are stored in param here, in the first pass,
                            // because the second pass does not add them.
                            if (tokenString[0] == "AreaRegion")
                                param.Add(sbuffer);
                            if (MaxAreaCount < int.Parse(tokenString[1]))
                                MaxAreaCount = int.Parse(tokenString[1]);
                        }
                    }
                }
                // Converts the largest indices to sizes. For example, a largest group of 2 and a
                // largest zone of 3 with no area index give arrays of 1 by 3 by 4.
                MaxAreaCount++;
                MaxGroupCount++;
                MaxZoneCount++;

                // Reallocating here discards everything from any earlier Read, so a second call
                // starts from fresh arrays.
                MyInit(MaxAreaCount, MaxGroupCount, MaxZoneCount);

                i = 1;
                sbuffer = string.Empty;
                using (StreamReader infile = new StreamReader(name))
                {
                    List<string> tokenString;
                    for (; ; i++)
                    {
                        sbuffer = infile.ReadLine();

                        if (sbuffer == null)
                            break;

                        if (sbuffer == string.Empty)
                            continue;

                        tokenString = OblelorStringToken.StrToken(sbuffer, spliter);
                        // Reset for every line, so short-form Local lines leave areanum at 0 and
                        // write into area 0.
                        int areanum = 0;
                        int groupnum = 0;
                        int zonenum = 0;

                        if (tokenString.Count == 0)
                            continue;

                        if (tokenString[0] == "AreaRegion")
                        {
                            areanum = int.Parse(tokenString[1]);
                            // Needs six tokens: the area index, then four numbers. With fewer, the
                            // indexer throws and the whole Read fails with the wrapped message.
                            AreaRegion[areanum] = new OblelorRegionD(double.Parse(tokenString[2]), double.Parse(tokenString[3]),
                                double.Parse(tokenString[4]), double.Parse(tokenString[5]));
                        }
                        else if (tokenString[0] == "GroupTransform")
                        {
                            param.Add(sbuffer);
                            groupnum = int.Parse(tokenString[1]);

                            // After MyInit these slots are already allocated, so the null checks
                            // here and below create objects only for slots it left empty.
                            if (GroupTransform[groupnum] == null)
                                GroupTransform[groupnum] = new OblelorRegionD();

                            GroupTransform[groupnum].Min.SetXY(double.Parse(tokenString[2]), double.Parse(tokenString[3]));
                            GroupTransform[groupnum].Max.SetXY(double.Parse(tokenString[4]), double.Parse(tokenString[5]));
                            GroupTransformCnt++;
                        }
                        else if (tokenString[0] == "LocalZone")
                        {
                            param.Add(sbuffer);
                            // Seven tokens mean group, zone, then min X, min Y, max X and max Y;
                            // eight tokens add the area index first. Other counts are kept in
                            // param but set nothing.
                            if (tokenString.Count == 7)
                            {
                                groupnum = int.Parse(tokenString[1]);
                                zonenum = int.Parse(tokenString[2]);

                                if (ZoneAlignRegion[areanum, groupnum, zonenum] == null)
                                    ZoneAlignRegion[areanum, groupnum, zonenum] = new OblelorRegionD();

                                ZoneAlignRegion[areanum, groupnum, zonenum].Min.SetXY(double.Parse(tokenString[3]), double.Parse(tokenString[4]));
                                ZoneAlignRegion[areanum, groupnum, zonenum].Max.SetXY(double.Parse(tokenString[5]), double.Parse(tokenString[6]));
                                // Overwritten by each line with the latest zone index for the
                                // group, so lines read in the order zone 0, 2, 1 leave the value
                                // 1.
                                ZoneAlignRegionCnt[groupnum] = zonenum;
                            }

                            if (tokenString.Count == 8)
                            {
                                areanum = int.Parse(tokenString[1]);
                                groupnum = int.Parse(tokenString[2]);
                                zonenum = int.Parse(tokenString[3]);

                                if (ZoneAlignRegion[areanum, groupnum, zonenum] == null)
                                    ZoneAlignRegion[areanum, groupnum, zonenum] = new OblelorRegionD();

                                ZoneAlignRegion[areanum, groupnum, zonenum].Min.SetXY(double.Parse(tokenString[4]), double.Parse(tokenString[5]));
                                ZoneAlignRegion[areanum, groupnum, zonenum].Max.SetXY(double.Parse(tokenString[6]), double.Parse(tokenString[7]));
                                ZoneAlignRegionCnt[groupnum] = zonenum;
                            }
                        }
                        else if (tokenString[0] == "LocalScale")
                        {
                            param.Add(sbuffer);
                            if (tokenString.Count == 5)
                            {
                                groupnum = int.Parse(tokenString[1]);
                                zonenum = int.Parse(tokenString[2]);

                                if (ZoneAlignScale[areanum, groupnum, zonenum] == null)
                                    ZoneAlignScale[areanum, groupnum, zonenum] = new OblelorXYD();


                                // The short form targets area 0, which is the same slot that
                                // areanum holds at this point.
                                ZoneAlignScale[0, groupnum, zonenum].SetXY(double.Parse(tokenString[3]), double.Parse(tokenString[4]));
                            }
                            else if (tokenString.Count == 6)
                            {
                                areanum = int.Parse(tokenString[1]);
                                groupnum = int.Parse(tokenString[2]);
                                zonenum = int.Parse(tokenString[3]);

                                if (ZoneAlignScale[areanum, groupnum, zonenum] == null)
                                    ZoneAlignScale[areanum, groupnum, zonenum] = new OblelorXYD();
                                ZoneAlignScale[areanum, groupnum, zonenum].SetXY(double.Parse(tokenString[4]), double.Parse(tokenString[5]));
                            }
                        }
                        else if (tokenString[0] == "LocalOffset")
                        {
                            param.Add(sbuffer);
                            if (tokenString.Count == 5)
                            {
                                groupnum = int.Parse(tokenString[1]);
                                zonenum = int.Parse(tokenString[2]);

                                if (ZoneAlignOffset[areanum, groupnum, zonenum] == null)
                                    ZoneAlignOffset[areanum, groupnum, zonenum] = new OblelorXYD();

                                ZoneAlignOffset[areanum, groupnum, zonenum].SetXY(double.Parse(tokenString[3]), double.Parse(tokenString[4]));
                            }
                            else if (tokenString.Count == 6)
                            {
                                areanum = int.Parse(tokenString[1]);
                                groupnum = int.Parse(tokenString[2]);
                                zonenum = int.Parse(tokenString[3]);

                                if (ZoneAlignOffset[areanum, groupnum, zonenum] == null)
                                    ZoneAlignOffset[areanum, groupnum, zonenum] = new OblelorXYD();
                                ZoneAlignOffset[areanum, groupnum, zonenum].SetXY(double.Parse(tokenString[4]), double.Parse(tokenString[5]));
                            }
                        }
                        else if (tokenString[0] == "LocalCenter")
                        {
                            param.Add(sbuffer);
                            if (tokenString.Count == 5)
                            {
                                groupnum = int.Parse(tokenString[1]);
                                zonenum = int.Parse(tokenString[2]);

                                if (ZoneAlignCenter[areanum, groupnum, zonenum] == null)
                                    ZoneAlignCenter[areanum, groupnum, zonenum] = new OblelorXYD();

                                ZoneAlignCenter[areanum, groupnum, zonenum].SetXY(double.Parse(tokenString[3]), double.Parse(tokenString[4]));
                            }
                            else if (tokenString.Count == 6)
                            {
                                areanum = int.Parse(tokenString[1]);
                                groupnum = int.Parse(tokenString[2]);
                                zonenum = int.Parse(tokenString[3]);

                                if (ZoneAlignCenter[areanum, groupnum, zonenum] == null)
                                    ZoneAlignCenter[areanum, groupnum, zonenum] = new OblelorXYD();

                                ZoneAlignCenter[areanum, groupnum, zonenum].SetXY(double.Parse(tokenString[4]), double.Parse(tokenString[5]));
                            }
                        }
                        else if (tokenString[0] == "LocalRotate")
                        {
                            param.Add(sbuffer);
                            if (tokenString.Count == 4)
                            {
                                groupnum = int.Parse(tokenString[1]);
                                zonenum = int.Parse(tokenString[2]);

                                if (ZoneAlignRotate[areanum, groupnum, zonenum] == null)
                                    ZoneAlignRotate[areanum, groupnum, zonenum] = new OblelorXYD();

                                // The rotation line carries one value, which is written to both X
                                // and Y of the slot.
                                ZoneAlignRotate[areanum, groupnum, zonenum].SetXY(double.Parse(tokenString[3]), double.Parse(tokenString[3]));
                            }
                            else if (tokenString.Count == 5)
                            {
                                areanum = int.Parse(tokenString[1]);
                                groupnum = int.Parse(tokenString[2]);
                                zonenum = int.Parse(tokenString[3]);

                                if (ZoneAlignRotate[areanum, groupnum, zonenum] == null)
                                    ZoneAlignRotate[areanum, groupnum, zonenum] = new OblelorXYD();

                                // The long form also writes its single value, token 4, to both X
                                // and Y.
                                ZoneAlignRotate[areanum, groupnum, zonenum].SetXY(double.Parse(tokenString[4]), double.Parse(tokenString[4]));
                            }
                        }
                        else if (tokenString[0] == "Corner")
                        {
                            int areaNum = int.Parse(tokenString[1]);
                            int index = 0;

                            // Tokens 2 and 3 choose one of four corner slots: 0 0 gives 0, 0 1
                            // gives 1, 1 0 gives 2 and 1 1 gives 3. Any other pair falls back to
                            // slot 0.
                            if (int.Parse(tokenString[2]) == 0 && int.Parse(tokenString[3]) == 1)
                                index = 1;
                            else if (int.Parse(tokenString[2]) == 1 && int.Parse(tokenString[3]) == 0)
                                index = 2;
                            else if (int.Parse(tokenString[2]) == 1 && int.Parse(tokenString[3]) == 1)
                                index = 3;

                            // The area index was included in MaxAreaCount during the first pass,
                            // so it falls inside the array sized by MyInit.
                            ZoneAlignMark[areaNum, index].SetXY(double.Parse(tokenString[4]), double.Parse(tokenString[5]));
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // Wraps any parse, index or I/O failure from either pass in a plain Exception.
                // Only the original message is kept, not the original exception object.
                throw new Exception("Cannot Load " + name + "(lines:" + i + ", " + error.Message + ")");
            }
        }

        /// <summary>
        /// param then refers to the caller's list itself, so later changes through either reference
        /// are shared, and the next Read clears the caller's list.
        /// </summary>
        public void copyList(List<string> list)
        {
            param = list;
        }
        #endregion
    }
}
