/*
 * Reads and writes a beam configuration text file whose lines pair a parameter name with an
 * optional index and values: mask, area-mask and distortion file names, per-head corrections,
 * slopes and scales, per-band corrections and slopes, laser power, and two integer settings.
 * InitParamTable maps each name to an ID. SetCount must run before reading or saving, because it
 * stores the boot configuration whose machine type picks a per-band layout (DL750, DL775, DL777,
 * DL1000) or a per-head layout, and it sizes the arrays from head count times head pitch. Read
 * resets every field with initialize and then loads the file, with each token list reaching
 * setParameter, which hands the per-band machine types to setParam. Saving writes the text built
 * by ToString, where Save4Cfg adds a "Config/" prefix to file names and the BandSlope lines are
 * merged with the head slopes on a copy.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using Oblelor.McLibs;
using Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// Orimote描画 beam.cfg
    /// </summary>
    public class OblelorBeamCfgFile : ConfigFile
    {
        /// <summary>
        /// Each member is the ID paired with a parameter name in InitParamTable and switched on
        /// when reading and writing. CFGTYPE is 0 and the rest follow in order, so MASK_NAME is 1,
        /// VB_STR_RATIO is 8 and LDPOWER_NAME is 12. Any ID with no case in the switches is ignored
        /// on read.
        /// </summary>
        public enum ID : int
        {
            UNKNOWN = -1,
            CFGTYPE = 0,
            MASK_NAME,
            MASK_CORRECT,
            BAND_CORRECT,
            AREA_MASK,
            MID_SLOPE,
            MID_SCALE,
            MID_DIST_NAME,
            VB_STR_RATIO,
            AreaMaskPattern,

            // ガルバノ用
            MID_SLOPE_LIVERA,
            BAND_SLOPE,
            LDPOWER_NAME
        }

        public const string MaskFileExtension = ".dmm";        //draft mask 拡張子

        /// <summary>
        /// Boot configuration given to SetCount. Its MachineType picks between the per-head and
        /// per-band layouts in reading, writing and slope merging. It stays null until SetCount
        /// runs, and while it is null setParameter ignores every entry.
        /// </summary>
        private OblelorBootFile bcfg;
        /// <summary>
        /// Value the CfgType line is written with, and the value a non-forced read requires.
        /// </summary>
        private readonly string CFGTYPE_BEAM = "Beam";


        /* ｱﾗｲﾒﾝﾄ */
        public string[] MaskName = new string[OblelorBootFile.MAX_NUM_HEAD];                  //ｽｷｬﾝﾍｯﾄﾞﾏｽｸ画像格納ﾌｧｲﾙ名 [HeadCount]
        /// <summary>
        /// Holds one entry per head, or one per band on the per-band models after SetCount. It is
        /// indexed by the number in each MaskCorrection entry.
        /// </summary>
        public OblelorMaskCorrect[] HeadCorrect = new OblelorMaskCorrect[OblelorBootFile.MAX_NUM_HEAD];   //ｽｷｬﾝﾍｯﾄﾞ補正量
        /// <summary>
        /// Keys are band indices and values are OblelorMaskCorrect entries. Only bands that have
        /// been read or added are present.
        /// </summary>
        public Hashtable BandCorrect = new Hashtable();                 //ﾊﾞﾝﾄﾞ補正量 [Head][Band]
        public string[] AreaMask = new string[OblelorBootFile.MAX_NUM_HEAD];                      //外付け領域参照マスク画像格納ﾌｧｲﾙ名 [HeadCount]
        public double[] MidSlope = new double[OblelorBootFile.MAX_NUM_HEAD];                      //中継ﾚﾝｽﾞ傾き [HeadCount]
        public OblelorPointD[] MidScale = new OblelorPointD[OblelorBootFile.MAX_NUM_HEAD];                //中継ﾚﾝｽﾞ倍率 [HeadCount]
        public string[] MidDist = new string[OblelorBootFile.MAX_NUM_HEAD];                       //中継ﾚﾝｽﾞ歪補正ﾃｰﾌﾞﾙﾌｧｲﾙ名 [HeadCount]

        // 内部保存比率
        public int VbStoreRatio = 70;

        /// <summary>
        /// These take the OblelorBootFile maximums until SetCount replaces them. SetCount then sets
        /// bandCount to headCount times headPitch, and bandCount bounds band indices on read.
        /// </summary>
        private int headCount = OblelorBootFile.MAX_NUM_HEAD;
        private int headPitch = OblelorBootFile.MAX_NUM_HEAD_PITCH;               //ﾍｯﾄﾞ解像度
        private int bandCount = OblelorBootFile.MAX_NUM_BAND;              //全ﾊﾞﾝﾄﾞ数
        /// <summary>
        /// Not written for DL775. On read, a value below -1 is rejected.
        /// </summary>
        public int AreaMaskPattern = 0;

        /// <summary>
        /// 中継ﾚﾝｽﾞ傾き [BandCount]
        /// </summary>
        public OblelorPointD[] MidSlopeLivera = new OblelorPointD[OblelorBootFile.MAX_NUM_HEAD];   // ｶﾞﾙﾍﾞﾉ-fθﾚﾝｽﾞ用

        /// <summary>
        /// バンド傾き [BandCount]
        /// </summary>
        public OblelorPointD[] BandSlope = new OblelorPointD[96];	// バンド毎の傾き値(ｶﾞﾙﾍﾞﾉ-fθﾚﾝｽﾞ用)
        /// <summary>
        /// ポイントをあてるパワー
        /// </summary>
        public double[] LdPower = new double[96];			// LD Power

        // Point Tables
        public OblelorParameters Ptbl = null;

        /***********************************/
        /*         interfaces          */
        /***********************************/
        /// <summary>
        /// データを読取 ﾓｰﾄﾞ
        /// </summary>
        private bool forceReadMode = false;

        /// <summary>
        /// ファイル名
        /// </summary>
        public string MyName = String.Empty;

        /***********************************/
        /*   temporary variable for save   */
        /***********************************/
        bool forCfgSave = false;
        /***********************************/
        /*         constructor             */
        /***********************************/
        public OblelorBeamCfgFile()
        {
            // InitParamTable is virtual, so a derived override runs here, before the derived
            // class's constructor body.
            InitParamTable();

            for (int i = 0; i < this.MidScale.Length; ++i)
                this.MidScale[i] = new OblelorPointD(0, 0);

            // initialize calls Zero on each element of MidSlopeLivera and BandSlope, so both
            // arrays are filled with points before it runs.
            for (int i = 0; i < this.MidSlopeLivera.Length; ++i)
            {
                this.MidSlopeLivera[i] = new OblelorPointD();
            }
            for (int i = 0; i < this.BandSlope.Length; ++i)
            {
                this.BandSlope[i] = new OblelorPointD();
            }

            forCfgSave = false;

            // Sets the remaining defaults: "none" file names, zero slopes and scales, an empty
            // BandCorrect, VbStoreRatio 20, AreaMaskPattern 0 and LdPower -1.
            initialize();
        }

        
        /******************************************/
        /*            内部 initialization         */
        /******************************************/
        protected virtual void InitParamTable()
        {
            // The ID tied to each name selects the case in setParameter, setParam and ToString.
            Ptbl = new OblelorParameters();

            Ptbl.Add("CfgType", (int)ID.CFGTYPE);
            Ptbl.Add("Mask", (int)ID.MASK_NAME);
            Ptbl.Add("MaskCorrection", (int)ID.MASK_CORRECT);
            Ptbl.Add("BandMaskCorrection", (int)ID.BAND_CORRECT);
            Ptbl.Add("AreaMask", (int)ID.AREA_MASK);
            Ptbl.Add("MidSlope", (int)ID.MID_SLOPE);
            Ptbl.Add("MidScale", (int)ID.MID_SCALE);
            Ptbl.Add("Distortion", (int)ID.MID_DIST_NAME);
            Ptbl.Add("VbStoreRatio", (int)ID.VB_STR_RATIO);
            Ptbl.Add("AreaMaskPattern", (int)ID.AreaMaskPattern);

            // ToString fills mergedSlope when it reaches the MidSlopeLivera entry. The BandSlope
            // lines therefore carry merged values only when that entry comes before BandSlope in
            // Ptbl.
            Ptbl.Add("MidSlopeLivera", (int)ID.MID_SLOPE_LIVERA);
            Ptbl.Add("BandSlope", (int)ID.BAND_SLOPE);
            Ptbl.Add("LdPower", (int)ID.LDPOWER_NAME);
        }
        /// <summary>
        /// Resets values without resizing any array, so array lengths come from the constructor or
        /// SetCount. Read calls this first, so values from an earlier read never carry over. It
        /// also clears forceReadMode and MyName.
        /// </summary>
        protected override void initialize()
        {
            forceReadMode = false;
            MyName = String.Empty;

            for (int i = 0; i < this.MaskName.Length; ++i)
                this.MaskName[i] = "none";

            for (int i = 0; i < this.HeadCorrect.Length; ++i)
                this.HeadCorrect[i].Init();

            // Clearing drops every band correction, so each read starts with none and keeps the
            // first entry it finds for each band.
            this.BandCorrect.Clear();

            for (int i = 0; i < this.AreaMask.Length; ++i)
                this.AreaMask[i] = "none";

            for (int i = 0; i < this.MidSlope.Length; ++i)
                this.MidSlope[i] = 0;

            for (int i = 0; i < this.MidScale.Length; ++i)
            {
                this.MidScale[i] = new OblelorPointD();
            }

            for (int i = 0; i < this.MidDist.Length; ++i)
                this.MidDist[i] = "none";

            this.VbStoreRatio = 20;
            this.AreaMaskPattern = 0;

            for (int i = 0; i < MidSlopeLivera.Length; ++i)
            {
                this.MidSlopeLivera[i].Zero();
            }
            for (int i = 0; i < this.BandSlope.Length; ++i)
            {
                this.BandSlope[i].Zero();
            }
            for (int i = 0; i < this.LdPower.Length; ++i)
            {
                // Sets -1 in every slot of LdPower, whatever length SetCount gave it.
                this.LdPower[i] = -1;
            }
        }
        /********************************/
        /*          save                */
        /********************************/
        public override void Save(string fname)
        {
            // Clears the prefix flag, so file names are written exactly as stored.
            forCfgSave = false;
            base.Save(fname, ".cfg");
        }
        public void Save4Cfg(string fname)
        {
            // Sets the flag so ToString puts "Config/" before each mask, area mask and distortion
            // name other than "none". The flag stays set until Save runs, so later ToString calls
            // keep the prefix.
            forCfgSave = true;
            base.Save(fname, ".cfg");
        }
        /// <summary>
        /// to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The machine type is read from bcfg before anything is written, so SetCount must have
            // run before this is called.
            StringBuilder r = new StringBuilder();

            string mask_dir = @"Config/";
            int pCount = 0;
            // Starts as the stored slopes and is replaced with merged values when the
            // MidSlopeLivera entry is written.
            OblelorPointD[] mergedSlope = BandSlope;

            // On the per-band models SetCount sized the per-head arrays by band count, so pCount
            // counts bands there. For example, headCount 2 and headPitch 3 give 6 Mask lines on
            // those models and 2 on the others.
            if (bcfg.MachineType == MachineType.DL750 || bcfg.MachineType == MachineType.DL775 || bcfg.MachineType == MachineType.DL777 || bcfg.MachineType == MachineType.DL1000)
            {
                pCount = this.bandCount;
            }
            else
            {
                pCount = this.headCount;
            }
            for (int i = 0; i < Ptbl.Count; ++i)
            {
                // The parameter name is left-aligned in a 16-character field followed by " =", so
                // "Mask" becomes "Mask" plus 12 spaces plus " =". Every value therefore starts in
                // the same column.
                String p = String.Format("{0,-16} =", Ptbl[i].Param);
                switch (Ptbl[i].ID)
                {
                    case (int)ID.CFGTYPE:		// interface info
                        r.AppendFormat("{0} {1}", p.ToString(), CFGTYPE_BEAM);
                        r.AppendLine();
                        break;

                    // ﾍｯﾄﾞ
                    case (int)ID.MASK_NAME:
                        for (int j = 0; j < pCount; j++)
                        {
                            // An empty name is written as "none". A "none" name never gets the
                            // "Config/" prefix in the config-folder form.
                            if (MaskName[j].Length > 0)
                            {
                                r.AppendFormat("{0} {1}, ", p.ToString(), j);
                                // With Save4Cfg, a stored "head0.dmm" is written as
                                // "Config/head0.dmm".
                                if (forCfgSave && MaskName[j] != "none")
                                    r.AppendFormat("{0}", mask_dir);

                                r.AppendFormat("{0}", MaskName[j]);
                            }
                            else
                                r.AppendFormat("{0} {1}, {2}", p.ToString(), j, "none");

                            r.AppendLine();
                        }
                        break;

                    // ﾍｯﾄﾞ+吸込+吐出
                    case (int)ID.MASK_CORRECT:
                        for (int j = 0; j < pCount; j++)
                        {
                            // HeadCorrect's own ToString supplies the values that follow the
                            // index.
                            r.AppendFormat("{0} {1}, {2}", p.ToString(), j, HeadCorrect[j].ToString());
                            r.AppendLine();
                        }
                        break;
                    // ﾊﾞﾝﾄﾞ+吸込+吐出
                    case (int)ID.BAND_CORRECT:
                        {
                            // Band indices 0 to 511 are scanned in order, so only bands with an
                            // entry are written, sorted. This matches the 511 limit of the reader.
                            for (int j = 0; j < OblelorBootFile.MAX_NUM_BAND; j++)
                            {
                                if (BandCorrect.ContainsKey(j))
                                {
                                    OblelorMaskCorrect v = (OblelorMaskCorrect)BandCorrect[j];
                                    r.AppendFormat("{0} {1}, {2}", p.ToString(), j, v.ToString());
                                    r.AppendLine();
                                }
                            }
                        }
                        break;
                    // 領域参照マスク画像格納ﾌｧｲﾙ名
                    case (int)ID.AREA_MASK:
                        // Area masks and distortion names are written per head even on the
                        // per-band models, where SetCount leaves AreaMask and MidDist at their
                        // earlier length.
                        for (int j = 0; j < headCount; j++)
                        {
                            if (AreaMask[j].Length > 0)
                            {
                                r.AppendFormat("{0} {1}, ", p.ToString(), j);
                                if (forCfgSave && AreaMask[j] != "none")
                                    r.AppendFormat("{0}", mask_dir);

                                r.AppendFormat("{0}", AreaMask[j]);
                            }
                            else
                                r.AppendFormat("{0} {1}, {2}", p.ToString(), j, "none");

                            r.AppendLine();
                        }
                        break;
                    // ﾍｯﾄﾞ
                    case (int)ID.MID_SLOPE:
                        for (int j = 0; j < pCount; j++)
                        {
                            // The f8 format gives eight decimals, so 0.5 is written as 0.50000000.
                            r.AppendFormat("{0} {1}, {2:f8}", p.ToString(), j, MidSlope[j]);
                            r.AppendLine();
                        }
                        break;
                    // ﾍｯﾄﾞ
                    case (int)ID.MID_SCALE:
                        for (int j = 0; j < pCount; j++)
                        {
                            // Each line holds two columns, X then Y, with eight decimals each.
                            r.AppendFormat("{0} {1}, {2:f8}, {3:f8}", p.ToString(), j, MidScale[j].X, MidScale[j].Y);
                            r.AppendLine();
                        }
                        break;
                    // ﾍｯﾄﾞ
                    case (int)ID.MID_DIST_NAME:
                        for (int j = 0; j < headCount; j++)
                        {
                            if (MidDist[j].Length > 0)
                            {
                                r.AppendFormat("{0} {1}, ", p.ToString(), j);
                                // Like the mask names, a "none" distortion entry never gets the
                                // folder prefix.
                                if (forCfgSave && MidDist[j].Length > 0 && MidDist[j] != "none")
                                    r.AppendFormat("{0}", mask_dir);

                                r.AppendFormat("{0}", MidDist[j]);
                            }
                            else
                                r.AppendFormat("{0} {1}, {2}", p.ToString(), j, "none");

                            r.AppendLine();
                        }
                        break;
                    // ---------------
                    case (int)ID.VB_STR_RATIO:
                        // Written as a plain integer with no index.
                        r.AppendFormat("{0} {1}", p.ToString(), VbStoreRatio);
                        r.AppendLine();
                        break;
                    case (int)ID.AreaMaskPattern:
                        // DL775 files get no AreaMaskPattern line, so reading such a file back
                        // leaves the 0 from initialize.
                        if (bcfg.MachineType == MachineType.DL775)
                            break;
                        r.AppendFormat("{0} {1}", p.ToString(), AreaMaskPattern);
                        r.AppendLine();
                        break;
                    case (int)ID.MID_SLOPE_LIVERA:
                        for (int j = 0; j < pCount; j++)
                        {
                            // Writes one line per pCount index from MidSlopeLivera as stored,
                            // before the merge below.
                            r.AppendFormat("{0} {1}, {2:f8}, {3:f8}", p.ToString(), j, MidSlopeLivera[j].X, MidSlopeLivera[j].Y);
                            r.AppendLine();
                        }
                        // The merge works on a copy of BandSlope, so the stored values stay and
                        // each ToString call writes the same text. On the band-indexed models it
                        // adds the head slope to the stored value. On the others it takes every
                        // band's head slope.
                        OblelorPointD[] stored = BandSlope;
                        // New points are built, not just a new array, because the per-band branch
                        // of slopeParamMarge writes X and Y into the elements it finds.
                        BandSlope = Array.ConvertAll(stored, s => new OblelorPointD(s.X, s.Y));
                        slopeParamMarge();
                        mergedSlope = BandSlope;
                        BandSlope = stored;
                        break;
                    case (int)ID.BAND_SLOPE:
                        // Writes every band from mergedSlope. For example, with headPitch 3, bands
                        // 3 to 5 carry head 1's slope, plus their stored value on the per-band
                        // models.
                        for (int j = 0; j < this.bandCount; j++)
                        {
                            r.AppendFormat("{0} {1}, {2:f8}, {3:f8}", p.ToString(), j, mergedSlope[j].X, mergedSlope[j].Y);
                            r.AppendLine();
                        }
                        break;
                    case (int)ID.LDPOWER_NAME:
                        break;
                }
            }

            return r.ToString();
        }// Convert to string.

        protected override void storeParameters(StreamWriter swriter)
        {
            // A null writer writes nothing.
            if (swriter != null)
            {
                swriter.Write(this.ToString());
            }
        }

        /********************************/
        /*          read                */
        /********************************/
        public virtual void Read(string fname)
        {
            // The one-argument overload reads in force mode, so a wrong CfgType or an entry that
            // fails to parse does not stop the read.
            try
            {
                Read(fname, true);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
		/// <summary>
		/// データを読取 ﾓｰﾄﾞ
		/// </summary>
		/// <param name="fname">ファイル名</param>
		/// <param name="force_read">false... filetype mismatch when cfg type item is different </param>
		public virtual void Read(string fname, bool force_read)
		{
			// initialization
			this.initialize();

			// file name がなければ...
			if (String.IsNullOrEmpty(fname))
			{
				// initialize has already run, so when this throws the object is left reset to
				// defaults.
				throw new BadFileNameException();
			}

            // Set after initialize, which clears it, and before Load, so setParameter sees this
            // mode for every entry.
            forceReadMode = force_read;
            // These characters are the separators passed to the base Load. setParameter expects
            // the parameter name as token 0, followed by the index and the values.
            this.Load(fname, new char[] { '=', '\n', '\t', ',', ' ', ':' });

            // Set only after Load returns, so it is still empty while entries are being parsed.
            MyName = fname;
        }//END virtual public void Read(string fname, bool force_read)
        /// <summary>
        /// 設定をセット
        /// </summary>
        protected override void setParameter( List<string> token ) 
        {
            int count, index = 0;
            double value = 0;
            String strValue = String.Empty;
            OblelorPointD point;
            OblelorMaskCorrect correct;

            try
            {
                // Before SetCount, bcfg is null and every entry is ignored, so a Read without
                // SetCount leaves all fields at their defaults.
                if (bcfg == null)
                    return;

                // The per-band models parse in setParam, which bounds the per-band arrays by
                // bandCount - 1 rather than headCount - 1.
                if (bcfg.MachineType == MachineType.DL750 || bcfg.MachineType == MachineType.DL775 || bcfg.MachineType == MachineType.DL777 || bcfg.MachineType == MachineType.DL1000)
                {
                    setParam(token);
                    return;
                }

                count = token.Count;
                if (count < 1)
                    return;

                switch (Ptbl.GetParam2ID(token[0]))
                {
                    case (int)ID.CFGTYPE:
                        // Checked only in a non-forced read that has a value. A file whose CfgType
                        // is not Beam then fails the read.
                        if (!forceReadMode)
                            if (count >= 2)
                                if (token[1] != CFGTYPE_BEAM)
                                    throw new BadFileFormatException("Is not beam config file format." + MyName);
                        break;
                    //-------------------
                    // header
                    //-------------------
                    case (int)ID.MASK_NAME:
                        if (count >= 3)
                        {
                            // The index token is bounded by headCount - 1. A later entry for the
                            // same head overwrites an earlier one.
                            OblelorParameterParser.ParseValueWithIndex(token, this.headCount - 1, out index, out strValue);
                            MaskName[index] = strValue;
                        }
                        break;
                    //--------------------
                    // header+直線 
                    //--------------------
                    case (int)ID.MASK_CORRECT:
                        // Needs at least five tokens: the name, the index and the correction
                        // values.
                        if (count >= 5)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, this.headCount - 1, out index, out correct);
                            HeadCorrect[index].Value = correct;
                        }
                        break;
                    //--------------------
                    // band+直線 
                    //--------------------
                    case (int)ID.BAND_CORRECT:
                        if (count >= 5)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, OblelorBootFile.MAX_NUM_BAND - 1, out index, out correct);

                            // Only the first entry for a band is kept, and repeated
                            // BandMaskCorrection lines for the same band are ignored.
                            if (!BandCorrect.ContainsKey(index))
                            {
                                BandCorrect.Add(index, new OblelorMaskCorrect(correct));
                            }
                        }
                        break;
                    //--------------------
                    // header	
                    //--------------------
                    case (int)ID.AREA_MASK:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, this.headCount - 1, out index, out strValue);
                            AreaMask[index] = strValue;
                        }
                        break;
                    //--------------------
                    // header	
                    //--------------------
                    case (int)ID.MID_SLOPE:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, this.headCount - 1, out index, out value);
                            MidSlope[index] = value;
                        }
                        break;
                    //--------------------
                    // header	
                    //--------------------
                    case (int)ID.MID_SCALE:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, this.headCount - 1, out index, out point);
                            MidScale[index] = point;
                        }
                        break;
                    //--------------------
                    // header	
                    //--------------------
                    case (int)ID.MID_DIST_NAME:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, this.headCount - 1, out index, out strValue);
                            MidDist[index] = strValue;
                        }
                        break;
                    //--------------------
                    // 内部変換比率
                    //--------------------
                    case (int)ID.VB_STR_RATIO:
                        int vbvalue;
                        // Reads token[1] without checking the count, so a VbStoreRatio line with
                        // no value throws. The catch below passes that exception on unless the
                        // read is in force mode.
                        OblelorParameterParser.ParseValue(token[0], token[1], out vbvalue);
                        VbStoreRatio = vbvalue;
                        break;
                    //----------------------
                    //	-1=unuse ,0以上=プライオリティー順
                    //----------------------
                    case (int)ID.AreaMaskPattern:
                        if (count >= 2)
                        {
                            int callbackno = base.getInteger(token, 1);
                            // A value below -1 (unused) raises an error.
                            if (callbackno < -1)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            AreaMaskPattern = callbackno;
                        }
                        break;
                    //--------------------
                    // ﾍｯﾄﾞ傾き
                    //--------------------
                    case (int)ID.MID_SLOPE_LIVERA:
                        if (count >= 3)
                        {
                            // Bounded by headCount - 1, one slope per head.
                            OblelorParameterParser.ParseValueWithIndex(token, (headCount - 1), out index, out point);
                            MidSlopeLivera[index] = point;
                        }
                        break;
                    //--------------------
                    // bandの傾き
                    //--------------------
                    case (int)ID.BAND_SLOPE:
                        if (count >= 3)
                        {
                            // Bounded by bandCount - 1 and stored as read. Merging with
                            // MidSlopeLivera happens only when writing.
                            OblelorParameterParser.ParseValueWithIndex(token, (bandCount - 1), out index, out point);
                            BandSlope[index] = point;
                        }
                        break;
                    case (int)ID.LDPOWER_NAME:
                        // Stored by band index, bounded by bandCount - 1.
                        if (token.Count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, (bandCount - 1), out index, out value);
                            LdPower[index] = value;
                        }
                        break;
                }//END switch / case
            }
            catch (Exception e)
            {
                // In force mode the failing entry is dropped. Each case assigns only after its
                // parse succeeds, so the field keeps its previous value.
                if (!forceReadMode)
                    throw (e);
            }

        }// Set parameter.

        public bool BandCorrectExists(int idx)
        {
            return BandCorrect.ContainsKey(idx);
        }
        /// <summary>
        /// For an existing band, reads the stored entry, sets its Value and stores it back under
        /// the same key. Otherwise adds a new entry built from correct.
        /// </summary>
        public void AddBandCorrect(int idx, OblelorMaskCorrect correct)
        {
            if (BandCorrectExists(idx))
            {
                OblelorMaskCorrect cor = (OblelorMaskCorrect)BandCorrect[idx];
                cor.Value = correct;
                BandCorrect[idx] = cor;
            }
            else
            {
                BandCorrect.Add(idx, new OblelorMaskCorrect(correct));
            }
        }
        /// <summary>
        /// Returns false when the band has no entry or when Remove throws, and true after a
        /// removal.
        /// </summary>
        public bool RemoveBandCorrect(int idx)
        {
            try
            {
                if (BandCorrectExists(idx))
                {
                    BandCorrect.Remove(idx);
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Applies one token list with the same rules as a read, including the forceReadMode left
        /// by the last Read.
        /// </summary>
        public void SetParameter(List<string> args)
        {
            try
            {
                setParameter(args);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// ｶﾞﾙﾍﾞﾉﾐ-fθﾚﾝｽﾞ用のﾍｯﾄﾞ数、ﾍｯﾄﾞ解像度を設定
        /// </summary>
        /// <param name="hCount">ﾍｯﾄﾞ数</param>
        /// <param name="hPitch">ﾍｯﾄﾞ解像度</param>
        public void SetCount(int hCount, int hPitch, OblelorBootFile bootCfg)
        {
            // Stored first because reading, writing and slope merging all branch on its machine
            // type.
            bcfg = bootCfg;
            this.headCount = hCount;
            this.headPitch = hPitch;
            // For example, hCount 2 and hPitch 3 give bandCount 6, which becomes the length of
            // BandSlope and LdPower.
            this.bandCount = this.headCount * this.headPitch;

            // The per-band models size the per-head arrays by bandCount. AreaMask and MidDist keep
            // their earlier length there.
            if (bootCfg.MachineType == MachineType.DL750 ||bootCfg.MachineType == MachineType.DL775 || bootCfg.MachineType == MachineType.DL777 || bootCfg.MachineType == MachineType.DL1000)
            {
                this.MidSlopeLivera = new OblelorPointD[this.bandCount];
                this.HeadCorrect=new OblelorMaskCorrect[this.bandCount];
                this.MaskName = new string[this.bandCount];
                this.MidSlope = new double[this.bandCount];
                this.MidScale =  new OblelorPointD[this.bandCount];

                for (int i = 0; i < this.bandCount; i++)
                {
                    this.MidSlopeLivera[i] = new OblelorPointD();
                    this.MidScale[i] = new OblelorPointD();
                }
            }
            else
	        {
                // The other models size every per-head array by headCount.
                this.MidSlopeLivera = new OblelorPointD[this.headCount];
                this.MaskName = new string[this.headCount];
                this.HeadCorrect = new OblelorMaskCorrect[this.headCount];
                this.MidScale = new OblelorPointD[this.headCount];
                this.MidSlope = new double[this.headCount];
                this.AreaMask =  new string[this.headCount];
                this.MidDist = new string[this.headCount];
            }

            for (int i = 0; i < MidSlopeLivera.Length; ++i)
            {
                this.MidSlopeLivera[i] = new OblelorPointD();
            }
            this.BandSlope = new OblelorPointD[this.bandCount];
            for (int i = 0; i < this.BandSlope.Length; ++i)
            {
                this.BandSlope[i] = new OblelorPointD();
            }
            // Laser power is sized by the band count, which bounds its index when read.
            this.LdPower = new double[this.bandCount];
            // Fills the new arrays with their defaults, so a save without a read meets no null.
            this.initialize();
        }
        /// <summary>
        /// Walks bands in head-major order, so band = headIndex * headPitch + pitch. For example,
        /// with head 0 at (0.1, 0.2), headPitch 2 and a stored band slope of (0.01, 0), band 0
        /// becomes (0.11, 0.2) on the per-band models. On the other models bands 0 and 1 both
        /// become (0.1, 0.2).
        /// </summary>
        private void slopeParamMarge()
        {
            // Any exception, such as an index past the end of an array, is swallowed, which leaves
            // the bands after the failure unmerged.
            try
            {
                int totalCount, headIndex, pitch;
                if (bcfg.MachineType == MachineType.DL750 || bcfg.MachineType == MachineType.DL775 || bcfg.MachineType == MachineType.DL777 || bcfg.MachineType == MachineType.DL1000)
                {
                    totalCount = 0;
                    for (headIndex = 0; headIndex < headCount; headIndex++)
                    {
                        for (pitch = 0; pitch < headPitch; pitch++)
                        {
                            this.BandSlope[totalCount].X = this.MidSlopeLivera[headIndex].X + this.BandSlope[totalCount].X;
                            this.BandSlope[totalCount].Y = this.MidSlopeLivera[headIndex].Y + this.BandSlope[totalCount].Y;
                            totalCount++;
                        }
                    }
                }
                else
                {
                    // Here the stored band slopes are replaced outright, so only the head slope
                    // appears in the written BandSlope lines.
                    totalCount = 0;
                    for (headIndex = 0; headIndex < headCount; headIndex++)
                    {
                        for (pitch = 0; pitch < headPitch; pitch++)
                        {
                            double x = this.MidSlopeLivera[headIndex].X;
                            double y = this.MidSlopeLivera[headIndex].Y;
                            this.BandSlope[totalCount] = new OblelorPointD(x, y);
                            totalCount++;
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Per-band version of setParameter with the same cases and error handling. The per-band
        /// arrays take indices up to bandCount - 1, while MidDist and MidSlopeLivera stay bounded
        /// by headCount - 1.
        /// </summary>
        private void setParam(List<string> token)
        {
            int count, index = 0;
            double value = 0;
            String strValue = String.Empty;
            try
            {
                count = token.Count;
                if (count < 1)
                    return;

                OblelorPointD point;
                OblelorMaskCorrect correct;

                switch (Ptbl.GetParam2ID(token[0]))
                {
                    case (int)ID.CFGTYPE:
                        if (!forceReadMode)
                            if (count >= 2)
                                if (token[1] != CFGTYPE_BEAM)
                                    throw new BadFileFormatException("Is not beam config file format." + MyName);
                        break;
                    //-------------------
                    // header
                    //-------------------
                    case (int)ID.MASK_NAME:
                        if (count >= 3)
                        {
                            // The index can reach bandCount - 1, which matches the MaskName length
                            // SetCount gives these models.
                            OblelorParameterParser.ParseValueWithIndex(token, bandCount - 1, out index, out strValue);
                            MaskName[index] = strValue;
                        }
                        break;
                    //--------------------
                    // header+直線 
                    //--------------------
                    case (int)ID.MASK_CORRECT:
                        if (count >= 5)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, this.bandCount - 1, out index, out correct);
                            HeadCorrect[index].Value = correct;
                        }
                        break;
                    //--------------------
                    // band+直線 
                    //--------------------
                    case (int)ID.BAND_CORRECT:
                        if (count >= 5)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, OblelorBootFile.MAX_NUM_BAND - 1, out index, out correct);

                            if (!BandCorrect.ContainsKey(index))
                            {
                                BandCorrect.Add(index, new OblelorMaskCorrect(correct));
                            }
                        }
                        break;
                    //--------------------
                    // header	
                    //--------------------
                    case (int)ID.AREA_MASK:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, this.bandCount - 1, out index, out strValue);
                            AreaMask[index] = strValue;
                        }
                        break;
                    //--------------------
                    // header	
                    //--------------------
                    case (int)ID.MID_SLOPE:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, this.bandCount - 1, out index, out value);
                            MidSlope[index] = value;
                        }
                        break;
                    //--------------------
                    // header	
                    //--------------------
                    case (int)ID.MID_SCALE:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, this.bandCount - 1, out index, out point);
                            MidScale[index] = point;
                        }
                        break;
                    //--------------------
                    // header	
                    //--------------------
                    case (int)ID.MID_DIST_NAME:
                        if (count >= 3)
                        {
                            // Distortion names stay per head, since SetCount does not resize
                            // MidDist on these models.
                            OblelorParameterParser.ParseValueWithIndex(token, this.headCount - 1, out index, out strValue);
                            MidDist[index] = strValue;
                        }
                        break;
                    //--------------------
                    // 内部変換比率
                    //--------------------
                    case (int)ID.VB_STR_RATIO:
                        int vbvalue;
                        OblelorParameterParser.ParseValue(token[0], token[1], out vbvalue);
                        VbStoreRatio = vbvalue;
                        break;
                    //----------------------
                    //	-1=unuse ,0以上=プライオリティー順
                    //----------------------
                    case (int)ID.AreaMaskPattern:
                        if (count >= 2)
                        {
                            int callbackno = base.getInteger(token, 1);
                            if (callbackno < -1)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            AreaMaskPattern = callbackno;
                        }
                        break;
                    //--------------------
                    // ﾍｯﾄﾞ傾き
                    //--------------------
                    case (int)ID.MID_SLOPE_LIVERA:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, (headCount - 1), out index, out point);
                            MidSlopeLivera[index] = point;
                        }
                        break;
                    //--------------------
                    // bandの傾き
                    //--------------------
                    case (int)ID.BAND_SLOPE:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, (bandCount - 1), out index, out point);
                            BandSlope[index] = point;
                        }
                        break;
                    case (int)ID.LDPOWER_NAME:
                        // Two tokens are enough to attempt the parse here, where setParameter
                        // requires three.
                        if (count >= 2)
                        {
                            OblelorParameterParser.ParseValueWithIndex(token, (bandCount - 1), out index, out value);
                            LdPower[index] = value;
                        }
                        break;
                }//END switch / case

            }
            catch (Exception e)
            {
                // Same force-mode rule as setParameter: a failing entry is dropped only in a
                // forced read.
                if (!forceReadMode)
                    throw (e);
            }

        }
    }
}
