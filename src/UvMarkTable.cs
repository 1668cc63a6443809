/*
 * Reads an XML file of board-size cases into a DataTable, one row per BoardSize element, and then
 * hands out mark values for a given board. Load must be called first, and until then Get returns
 * null. The public Get parses each row's size text into a range and picks the last row whose range
 * holds the board height, or else the row marked default. The private Get(int) then turns that
 * row's column texts into an OblelorAlignCfgUVMark.
 */
using Oblelor.McLibs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;

namespace Oblelor.RecipeFile
{
    public class UvMarkTable
    {
        /// <summary>
        /// Load builds this trace: the file name, then each start tag, attribute value, text value
        /// and end tag, each on its own line.
        /// </summary>
        public StringBuilder loadStr;

        private DataSet items = null;
        private DataTable itemsTbl = null;
        private string TableName = "UvMark";
        private const double EqualMargin = 0.000001;

        public UvMarkTable()
        {
            Init();
        }

        /// <summary>
        /// The seven columns are added without a type, so each holds strings, and a cell that is
        /// never set reads as DBNull.
        /// </summary>
        private void Init()
        {
            itemsTbl = new DataTable(TableName);
            itemsTbl.Columns.Add("BoardSize");
            itemsTbl.Columns.Add("TopScale");
            itemsTbl.Columns.Add("TopOffset");
            itemsTbl.Columns.Add("TopRotate");
            itemsTbl.Columns.Add("BottomScale");
            itemsTbl.Columns.Add("BottomOffset");
            itemsTbl.Columns.Add("BottomRotate");
        }

        /// <summary>
        /// The rows of an earlier load are cleared first, so only this file's rows stay. loadStr
        /// records a trace of the elements that were read.
        /// </summary>
        public void Load(string fname)
        {
            // A new DataSet is made on each call, and Get only checks that it is not null.
            items = new DataSet(TableName);
            try
            {
                items.Clear();
                itemsTbl.Clear();
                loadStr = new StringBuilder(fname);
                using (XmlTextReader reader = new XmlTextReader(fname))
                {
                    // With no resolver set, external DTDs or entities that the file refers to are
                    // not fetched.
                    reader.XmlResolver = null;
                    DataRow r = null;
                    string eleName = string.Empty;
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                loadStr.Append("<" + reader.Name);
                                loadStr.AppendLine(">");
                                // Any element that arrives with no open row starts a new row. The
                                // root element opens the first row, so the first BoardSize shares
                                // the root's row, and each later BoardSize gets a fresh row after
                                // the previous one closes.
                                if (r == null)
                                {
                                    r = itemsTbl.NewRow();
                                    itemsTbl.Rows.Add(r);
                                }
                                if (reader.Name == "BoardSize")
                                {
                                    if (reader.HasAttributes)
                                    {
                                        loadStr.AppendLine(reader.Name + ">" + reader.GetAttribute(0));
                                        // The first attribute is taken whatever its name, and it
                                        // becomes the row's size text.
                                        r["BoardSize"] = reader.GetAttribute(0);
                                    }
                                }
                                eleName = reader.Name;
                                break;
                            case XmlNodeType.Text:
                                loadStr.AppendLine(reader.Value);
                                // Text goes into the column named by the most recent start tag. A
                                // tag that is not one of the seven columns makes the DataRow
                                // indexer throw, and Load passes that exception on.
                                r[eleName] = reader.Value;
                                break;
                            case XmlNodeType.EndElement:
                                loadStr.Append("</" + reader.Name);
                                loadStr.AppendLine(">");
                                if (reader.Name == "BoardSize")
                                {
                                    // Closing a BoardSize ends its row, so the next element opens
                                    // another one.
                                    r = null;
                                }
                                break;
                            case XmlNodeType.Attribute:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows read before a failure stay in the table.
                throw ex;
            }
        }

        public OblelorAlignCfgUVMark Get(BoardSizeD size)
        {
            OblelorAlignCfgUVMark mark = null;
            if (items == null || itemsTbl == null)
            {
                return null;
            }

            string caseString;
            int defIndex = -1;
            // Every row is scanned, and a later matching row replaces an earlier match, so the
            // last match wins. The default row is only remembered here and is used only when no
            // row matches.
            for (int i = 0; i < itemsTbl.Rows.Count; i++)
            {
                // A row that never got a BoardSize holds DBNull, which gives null and is skipped.
                caseString = itemsTbl.Rows[i]["BoardSize"] as string;
                if (caseString == null || caseString.Length <= 0) continue;
                if (CompareString.Lower(caseString, "default"))
                {
                    defIndex = i;
                    continue;
                }
                List<string> token = OblelorStringToken.StrToken(caseString);
                OblelorRangeD size2;
                // A size text must split into exactly two tokens, and any other count skips the
                // row.
                if (token.Count == 2)
                {
                    size2 = new OblelorRangeD(token[0], token[1]);
                }
                else
                {
                    continue;
                }
                if (SizeEquals(size, size2))
                {
                    mark = Get(i);
                }
            }
            if (mark == null && defIndex != -1)
            {
                mark = Get(defIndex);
            }

            return mark;
        }

        private bool SizeEquals(BoardSizeD b1, OblelorRangeD b2)
        {
            if (b1 == null || b2 == null) return false;
            // Only the height is compared, with the lower end included and the upper end excluded.
            // For a range of 100 to 200, a height of 100 matches and a height of 200 does not. A
            // null board gives false.
            return b1.Height >= b2.Min && b1.Height < b2.Max;
        }

        private OblelorAlignCfgUVMark Get(int rowIdx)
        {
            if (rowIdx < 0 || rowIdx >= itemsTbl.Rows.Count)
            {
                return null;
            }
            DataRow r = itemsTbl.Rows[rowIdx];
            // A column with no usable pair leaves that slot as the new OblelorAlignCfgUVMark holds
            // it.
            OblelorAlignCfgUVMark mt = new OblelorAlignCfgUVMark();

            string s;
            int i;
            for (i = 0; i < itemsTbl.Columns.Count; i++)
            {
                // Each value column holds an "x y" pair. Top columns go to index 0 and Bottom
                // columns to index 1. The BoardSize column matches no branch and is skipped, and
                // so is a missing (DBNull) cell or one without a pair.
                s = itemsTbl.Rows[rowIdx][i] as string ?? string.Empty;
                List<string> token = OblelorStringToken.StrToken(s);
                if (token.Count < 2) continue;
                string colName = itemsTbl.Columns[i].ColumnName;
                int j = 0;
                if (colName.StartsWith("Bottom")) j = 1;
                if (colName == "TopScale" || colName == "BottomScale")
                {
                    mt.Scale[j] = new OblelorXYD(token[0], token[1]);
                }
                else if (colName == "TopOffset" || colName == "BottomOffset")
                {
                    mt.Offset[j] = new OblelorXYD(token[0], token[1]);
                }
                else if (colName == "TopRotate" || colName == "BottomRotate")
                {
                    mt.Rotate[j] = new OblelorXYD(token[0], token[1]);
                }
            }
            return mt;
        }
    }
}
