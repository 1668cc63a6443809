/*
 * Holds the position offsets of a recipe: a backward offset and an XY offset per head, XY offsets
 * per band index, and a Y plot offset per head pitch. Read resets all values, sets the error mode
 * and hands the file to the base Load with the separator set. setParameter takes one token list,
 * whose first token names the parameter, and stores the indexed value. ToString produces the text
 * that storeParameters writes when Save or Save4Cfg runs with the ".cfg" extension. Ptbl maps
 * parameter names to IDs for parsing, and its index order decides the order of sections on output.
 * The arrays are sized to boot-file maxima, while MaxNumHead and MaxHeadPitch limit how many
 * entries ToString writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// ポジションCFGファイルを管理
    /// </summary>
    public class OblelorPositionCfgFile : ConfigFile
    {
        // 名称
        private readonly string CFGTYPE_POSITION = "Position";

        /// <summary>
        /// 背面オフセット
        /// </summary>
        public double[] BwOffs = new double[OblelorBootFile.MAX_NUM_HEAD];

        /// <summary>
        /// X軸オフセット
        /// </summary>
        public OblelorPointD[] HeadOffs = new OblelorPointD[OblelorBootFile.MAX_NUM_HEAD];

        /// <summary>
        /// バンドオフセットとポイント
        /// </summary>
        public Hashtable BandOffs = new Hashtable();

        /// <summary>
        /// プロットオフセットからイメージへのオフセットY
        /// </summary>
        public double[] PlotOffsY = new double[OblelorBootFile.MAX_NUM_HEAD_PITCH];

        /// <summary>
        /// ファイル読み込み時のエラー発生
        /// </summary>
        private bool forceReadMode = false;
        /// <summary>
        /// Holds the name of the last file read. It is assigned only after Load returns, and
        /// initialize clears it.
        /// </summary>
        private string MyName = string.Empty;
        /// <summary>
        /// Count of heads written by ToString; it starts at the array size. It must not exceed
        /// MAX_NUM_HEAD, because ToString indexes BwOffs and HeadOffs with every value below it.
        /// </summary>
        private int MaxNumHead = OblelorBootFile.MAX_NUM_HEAD;
        /// <summary>
        /// Count of pitch entries written by ToString. It must not exceed MAX_NUM_HEAD_PITCH,
        /// because PlotOffsY is indexed with every value below it.
        /// </summary>
        private int MaxHeadPitch = OblelorBootFile.MAX_NUM_HEAD_PITCH;

        /// <summary>
        /// パラメータテーブル
        /// </summary>
        public OblelorParameters Ptbl = null;

        /// <summary>
        /// パラメータ識別子
        /// </summary>
        public enum ID
        {
            /// <summary>
            /// 不明
            /// </summary>
            UNKNOWN = -1,

            /// <summary>
            /// ファイルバージョン
            /// </summary>
            CFGTYPE = 0,

            /// <summary>
            /// 背面オフセット値
            /// </summary>
            BW_OFFSET = 1,

            /// <summary>
            /// 背面オフセット値
            /// </summary>
            HEAD_OFFSET = 2,

            /// <summary>
            /// バンドオフセット
            /// </summary>
            BAND_OFFSET = 3,

            /// <summary>
            /// プロットオフセット
            /// </summary>
            PLOT_OFFSETY = 4
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OblelorPositionCfgFile()
            : base()
        {
            InitParamTable();
            // The array starts full of nulls, and initialize calls Zero on each element. The
            // points must therefore exist before initialize runs on the next line.
            for (int i = 0; i < HeadOffs.Length; i++) HeadOffs[i] = new OblelorPointD(0.0, 0.0);
            initialize();
        }

        /// <summary>
        /// パラメータテーブルの初期化
        /// </summary>
        protected virtual void InitParamTable()
        {
            // ToString and OblelorPositionCfgToString walk this table by index, so its order
            // decides the order of sections in the written text.
            Ptbl = new OblelorParameters();
            Ptbl.Add("CfgType", (int)ID.CFGTYPE);
            Ptbl.Add("BackwardOffset", (int)ID.BW_OFFSET);
            Ptbl.Add("HeadOffset", (int)ID.HEAD_OFFSET);
            Ptbl.Add("BandOffset", (int)ID.BAND_OFFSET);
            Ptbl.Add("PlotOffsetY", (int)ID.PLOT_OFFSETY);
        }

        /// <summary>
        /// すべての値を初期状態へ
        /// </summary>
        public virtual void Intialize()
        {
            this.initialize();
        }

        /// <summary>
        /// Changes only how many heads ToString writes. The arrays are not resized, and
        /// setParameter still accepts indexes up to MAX_NUM_HEAD - 1.
        /// </summary>
        public void SetNumHead(int nhead)
        {
            this.MaxNumHead = nhead;
        }

        /// <summary>
        /// Changes only how many PlotOffsY entries ToString writes. The array size and the parse
        /// limit stay at MAX_NUM_HEAD_PITCH.
        /// </summary>
        public void SetHeadPitch(int npitch)
        {
            this.MaxHeadPitch = npitch;
        }

        /// <summary>
        /// すべての値を初期状態へ
        /// </summary>
        protected override void initialize()
        {
            // HeadOffs is zeroed in place rather than replaced, so callers that hold an OblelorPointD
            // from the array see the reset.
            InitValue.Set(this.BwOffs);
            foreach (OblelorPointD o in this.HeadOffs) o.Zero();
            // After a reset, a band exists only once a file line or a caller adds it.
            this.BandOffs.Clear();
            InitValue.Set(this.PlotOffsY);
            // The error mode falls back to strict. Read sets the requested mode only after this
            // reset.
            this.forceReadMode = false;
            this.MyName = string.Empty;
        }

        /// <summary>
        /// ファイルへ保存
        /// </summary>
        /// <param name="fname">ファイル名</param>
        public override void Save(string fname)
        {
            try {
                Save(fname, ".cfg");
            } catch (Exception ex) {
                throw ex;
            }
        }

        public void Save4Cfg(string fname)
        {
            try {
                this.Save(fname, ".cfg");
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// The backup runs only when requested and when the file already exists, and it is taken
        /// before Save4Cfg overwrites the file.
        /// </summary>
        public void Save4Cfg(string fname, bool backup)
        {
            try {
                if (backup) {
                    if (File.Exists(fname)) {
                        FileUtil.Backup(fname, null, true, true);
                    }
                }
                this.Save4Cfg(fname);
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列変換結果</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            //PositionCfgFile
            for (int i = 0; i < Ptbl.Count; i++) {
                // The name is left-aligned in 16 characters and followed by " =". For example, a
                // BackwardOffset entry for head 0 with value 0.125 is written as "BackwardOffset
                // = 0, 0.12500000".
                string text = string.Format("{0,-16} =", Ptbl[i].Param);
                switch (Ptbl[i].ID) {
                case (int)ID.CFGTYPE:
                    // Writes the literal type name that setParameter checks in strict mode when
                    // the file is read back.
                    sb.AppendFormat("{0} {1}", text.ToString(), this.CFGTYPE_POSITION);
                    sb.AppendLine();
                    break;
                case (int)ID.BW_OFFSET:
                    // Bounded by MaxNumHead rather than the array length, so entries beyond the
                    // configured head count are kept in memory but not saved.
                    for (int j = 0; j < this.MaxNumHead; j++) {
                        sb.AppendFormat("{0} {1}, {2:f8}", text.ToString(), j, this.BwOffs[j]);
                        sb.AppendLine();
                    }
                    break;
                case (int)ID.HEAD_OFFSET:
                    for (int j = 0; j < this.MaxNumHead; j++) {
                        // Head offsets are written with six decimals, while backward offsets above
                        // use eight.
                        sb.AppendFormat("{0} {1}, {2:f6}, {3:f6}", text.ToString(), j, this.HeadOffs[j].X, this.HeadOffs[j].Y);
                        sb.AppendLine();
                    }
                    break;
                case (int)ID.BAND_OFFSET:
                    // Bands are written in ascending index order and only where a key exists. A
                    // key outside 0..MAX_NUM_BAND-1, or one stored as a type other than int, is
                    // never written.
                    for (int j = 0; j < OblelorBootFile.MAX_NUM_BAND; j++) {
                        if (this.BandOffs.ContainsKey(j)) {
                            OblelorPointD o = (OblelorPointD)this.BandOffs[j];
                            sb.AppendFormat("{0} {1}, {2:f6}, {3:f6}", text.ToString(), j, o.X, o.Y);
                            sb.AppendLine();
                        }
                    }
                    break;
                case (int)ID.PLOT_OFFSETY:
                    // Bounded by MaxHeadPitch, set through SetHeadPitch.
                    for (int j = 0; j < this.MaxHeadPitch; j++) {
                        sb.AppendFormat("{0} {1}, {2:f6}", text.ToString(), j, this.PlotOffsY[j]);
                        sb.AppendLine();
                    }
                    break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// StreamWriterへ保存
        /// </summary>
        /// <param name="swriter">StreamWriter</param>
        protected override void storeParameters(StreamWriter swriter)
        {
            // A null writer writes nothing and raises no error.
            if (swriter != null) {
                swriter.Write(this.ToString());
            }
        }

        /// <summary>
        /// ファイルから読み込み
        /// </summary>
        /// <param name="fname">ファイル名</param>
        public virtual void Read(string fname)
        {
            Read(fname, true);           // デフォルトでは常にエラー発生を無視
        }
        /// <summary>
        /// ファイルから読み込み
        /// </summary>
        /// <param name="fname">ファイル名</param>
        /// <param name="force_read">エラー発生を無視して読み込む場合にはtrue</param>
        public virtual void Read(string fname, bool force_read)
        {
            // A null or empty name throws before the reset, so the values already held are kept.
            if (string.IsNullOrEmpty(fname)) throw new BadFileNameException();
            // The reset comes before Load, so parameters missing from the file end up at their
            // initial values rather than keeping values from an earlier read.
            this.initialize();
            // Set after initialize, because initialize clears this flag.
            this.forceReadMode = force_read;
            // The line is split at '=', ',', ' ', ':', tab and newline, so a written line like
            // "HeadOffset = 1, 0.500000, -0.250000" yields the name, the index, X and Y as
            // separate tokens.
            Load(fname, new char[] { '=', '\n', '\t', ',', ' ', ':' });
            MyName = fname;
        }

        /// <summary>
        /// パラメータを分析してセットする
        /// </summary>
        /// <param name="token">解析対象リスト</param>
        protected override void setParameter(List<string> token)
        {
            int size, idx;
            double x;
            OblelorPointD xy;

            try {
                // An empty token list is ignored.
                if ((size = token.Count) <= 0) return;
                // A name that matches no case below is ignored without error.
                switch (Ptbl.GetParam2ID(token[0])) {
                case (int)ID.CFGTYPE:
                    // The type check runs only in strict mode and only when a value token follows
                    // the name. A CfgType line with no value passes.
                    if (!forceReadMode) {
                        if (size >= 2) {
                            if (token[1] != CFGTYPE_POSITION)
                                throw new BadFileFormatException(
                                    "Is not position config file format." + MyName);
                        }
                    }
                    break;
                case (int)ID.BW_OFFSET:             ///< Backward offset per head
                    // Three tokens are expected: the name, the index and one value. The index
                    // limit is MAX_NUM_HEAD - 1, not MaxNumHead.
                    if (size >= 3) {
                        OblelorParameterParser.ParseValueWithIndex(token, OblelorBootFile.MAX_NUM_HEAD - 1, out idx, out x);
                        BwOffs[idx] = x;
                    }
                    break;
                case (int)ID.HEAD_OFFSET:           ///< Head offset from reference head
                    // Four tokens are expected: the name, the index, X and Y.
                    if (size >= 4) {
                        OblelorParameterParser.ParseValueWithIndex(token, OblelorBootFile.MAX_NUM_HEAD - 1, out idx, out xy);
                        // The parsed point is copied into the existing object, so callers that
                        // hold it see the value read.
                        HeadOffs[idx].CopyFrom(xy);
                    }
                    break;
                case (int)ID.BAND_OFFSET:           ///< Band offset position
                    if (size >= 4) {
                        OblelorParameterParser.ParseValueWithIndex(token, OblelorBootFile.MAX_NUM_BAND - 1, out idx, out xy);
                        // AddBandOffs updates an existing band in place or stores a copy for a new
                        // index.
                        this.AddBandOffs(idx, xy);
                    }
                    break;
                case (int)ID.PLOT_OFFSETY:          ///< Plot offset from image position
                    // The index limit is MAX_NUM_HEAD_PITCH - 1, whatever SetHeadPitch set.
                    if (size >= 3) {
                        OblelorParameterParser.ParseValueWithIndex(token, OblelorBootFile.MAX_NUM_HEAD_PITCH - 1, out idx, out x);
                        PlotOffsY[idx] = x;
                    }
                    break;
                }
            } catch (Exception excp) {
                // In forced mode, any exception raised while handling this line is swallowed, so
                // the line is skipped and loading continues with the next one.
                if (!forceReadMode) throw excp;
            }
        }

        /// <summary>
        /// 指定のオフセットが登録されているかどうか調べる
        /// </summary>
        /// <param name="idx">offset index</param>
        /// <returns>登録されている場合にはtrue</returns>
        public bool BandOffsExists(int idx)
        {
            // Keys are boxed ints from AddBandOffs, so lookups with an int index match them.
            return this.BandOffs.ContainsKey(idx);
        }

        /// <summary>
        /// バンドオフセットを登録する
        /// </summary>
        /// <param name="idx">offset index</param>
        /// <param name="xy">座標オフセット</param>
        public void AddBandOffs(int idx, OblelorPointD xy)
        {
            // An existing point is overwritten in place, so references already handed out see the
            // new value. A new index stores a fresh copy, so later changes to the caller's xy do
            // not reach the table.
            if (this.BandOffsExists(idx)) {
                OblelorPointD o = (OblelorPointD)this.BandOffs[idx];
                o.CopyFrom(xy);
            } else {
                this.BandOffs.Add(idx, new OblelorPointD(xy.X, xy.Y));
            }
        }

        /// <summary>
        /// バンドオフセットを削除する
        /// </summary>
        /// <param name="idx">対象オフセットindex</param>
        /// <returns>成功ならtrue</returns>
        public bool RemoveBandOffs(int idx)
        {
            // Returns false when the index is absent or when Remove throws.
            try {
                if (this.BandOffsExists(idx)) {
                    this.BandOffs.Remove(idx);
                } else return false;
            } catch {
                return false;
            }
            return true;
        }

        /// <summary>
        /// OblelorPositionCfgFileからコピーさせる
        /// </summary>
        /// <param name="src">コピー元オブジェクト</param>
        public void CopyFrom(OblelorPositionCfgFile src)
        {
            // Copying onto itself is skipped.
            if (ReferenceEquals(this, src)) return;        ///< same object then bye!

            int i;

            // Loops use this object's array lengths, so both objects are expected to have arrays
            // of the same size.
            for (i = 0; i < this.BwOffs.Length; i++) {
                this.BwOffs[i] = src.BwOffs[i];
            }
            for (i = 0; i < HeadOffs.Length; i++) {
                this.HeadOffs[i].CopyFrom(src.HeadOffs[i]);
            }
            // Bands from src are merged through AddBandOffs without clearing first, so bands
            // present only in this object remain. MaxNumHead, MaxHeadPitch, MyName and Ptbl are
            // not copied.
            for (i = 0; i < OblelorBootFile.MAX_NUM_BAND; i++) {
                if (src.BandOffs.ContainsKey(i)) {
                    OblelorPointD o = (OblelorPointD)src.BandOffs[i];
                    this.AddBandOffs(i, o);
                }
            }
            for (i = 0; i < this.PlotOffsY.Length; i++) {
                this.PlotOffsY[i] = src.PlotOffsY[i];
            }
        }

        /// <summary>
        /// ヘッドオフセットをコピーする
        /// </summary>
        /// <param name="hoffs"></param>
        public void CopyHeadOffset(OblelorPointD[] hoffs)
        {
            // Copies into the existing points in order. An input shorter than HeadOffs updates
            // only the leading heads, and a longer one overruns HeadOffs.
            for (int i = 0; i < hoffs.Length; i++) {
                this.HeadOffs[i].CopyFrom(hoffs[i]);
            }
        }

        /// <summary>
        /// バンドオフセットをコピーする
        /// </summary>
        /// <param name="bandoff"></param>
        public void CopyBandOffset(OblelorPointD[] bandoff)
        {
            // The array position is the band index. Null positions are skipped, and bands already
            // present are updated, not removed.
            for (int i = 0; i < bandoff.Length; i++) {
                if (bandoff[i] != null) {
                    this.AddBandOffs(i, bandoff[i]);
                }
            }
        }

        /// <summary>
        /// Public entry to the line parser. Exceptions propagate unless forceReadMode is still true
        /// from the last Read.
        /// </summary>
        public void SetParameter(List<string> args)
        {
            try {
                this.setParameter(args);
            } catch (Exception ex) {
                throw ex;
            }
        }
    }
}
