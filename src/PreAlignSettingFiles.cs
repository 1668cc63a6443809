/*
 * Keeps an ordered list of pre-alignment settings and moves it to and from text through the
 * ConfigFile base class. The base class's Load calls setParameter once per parsed line, and its
 * Save hands a writer to storeParameters. Each line keyed prealignsetting becomes one
 * PreAlignSettings entry: a name, a mark size, light levels, twelve offsets, and a dimmer file
 * name when the environment parameters enable the dimmer. That same flag decides whether the extra
 * column is read and written, so EnvParamSet must be called before Load or Save to get the
 * intended layout. Entries passed in or handed out are copies.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Oblelor.McLibs;
using Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile
{
	public  class PreAlignSettingFiles : ConfigFile
	{
		private string fname = string.Empty;
        /// <summary>
        /// Only element 0 is read, by CurrentPreAlignSettings; it starts at 0, so that method
        /// returns the first entry.
        /// </summary>
        private int[] currentIndex = new int[9];
		public string[] ColorLabel = new string[6];
		private List<PreAlignSettings> preSettings;
        /// <summary>
        /// Starts as a fresh OblelorEnvParamEDi. Its PreAlignDimmerEnabled flag decides whether the
        /// dimmer file column is read in setParameter and written in storeParameters, so replace it
        /// through EnvParamSet before loading or saving.
        /// </summary>
        private OblelorEnvParamEDi envParam = new OblelorEnvParamEDi();
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PreAlignSettingFiles()
		{
			preSettings = new List<PreAlignSettings>();
		}

		/// <summary>
		/// exofile.csvの内容を初期化する
		/// </summary>
		protected override void initialize()
		{
			Clear();
		}

		public void Clear()
		{
			preSettings.Clear();
		}

		// exofile.csvのファイルを読み込む

		public override void Load(string path)
		{
			try
			{
				base.Load(path);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public override void Save(string path)
		{
			try
			{
				base.Save(path);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		// ファイルを1行読んで、argsが返ってきたらパラメータへの登録する。
		protected override void setParameter(List<string> args)
		{
			if (args == null)
			{
				return;
			}

			int num = args.Count;
			if (num <= 0)
			{
				return;
			}
			int maxLight = (int)LightPosition.Max;
            int maxAlignParamNum = PreAlignCamSettingInfo.MaxParamNum;
			// Flat buffer for the parsed numbers. Slot 0 holds the mark size, slots 1..maxLight
			// the light levels, and the remaining maxAlignParamNum slots the offsets. Field args[i
			// + 2] feeds slot i because args[0] is the key and args[1] the name.
			double[] inData = new double[maxAlignParamNum + maxLight + 1];
			double readData=0f;
			// The key is compared through CompareString.Lower. Null or empty lines and any other
			// key leave the list unchanged, so other line types in the same file are passed over.
			if (CompareString.Lower(args[0], "prealignsetting") == false)
			{
				return;
			}

			PreAlignSettings pl = new PreAlignSettings();
			for (int i = 0; i < maxAlignParamNum + maxLight + 1; i++)
			{
                // Slot 0 is the mark size, kept only when it parses and lies in 0..10, otherwise
                // 0. The first maxLight + 1 slots index args without a count check, so a line with
                // fewer than maxLight + 3 items throws here.
                if (i == 0)
                {
                    // Mark Size
                    if (double.TryParse(args[i + 2], out readData) && (readData >= 0) && (readData <= 10))
                    {
                        inData[i] = readData;
                    }
                    else
                    {
                        inData[i] = 0;
                    }
                }
                else if((i>=1)&&(i<=(int)LightPosition.Max))
                {
                    // light = 0 to 100
                    if (double.TryParse(args[i + 2], out readData) && (readData >= 0) && (readData <= 100))
                    {
                        // Light levels outside 0..100 or unparsable become 0; for example 120 is
                        // stored as 0, not clamped to 100.
                        inData[i] = readData;
                    }
                    else
                    {
                        inData[i] = 0;
                    }
                }
                else
                {
                    // Offset fields may be missing at the end of a line: any slot past args.Count,
                    // and any unparsable one, is set to 0, so a line carrying only the lights
                    // still loads.
                    if(args.Count > (i+2))
                    {
                        if (double.TryParse(args[i + 2], out readData))
                        {
                            inData[i] = readData;
                        }
                        else
                        {
                            inData[i] = 0;
                        }
                    }
                    else
                    {
                        inData[i] = 0;
                    }
                }
			}
            pl.PreSetName = args[1];
            pl.PreMarkSize = inData[0];
            if (envParam.PreAlignDimmerEnabled)
            {
                // The dimmer file name is taken only with the flag set and exactly 20 items: key,
                // name, mark size, four lights, twelve offsets and the file name, which is the
                // layout storeParameters writes. Otherwise PreDimmFileName keeps its empty
                // default.
                if (args.Count == 20)
                {
                    pl.PreDimmFileName = args[19];
                }
            }
            for (int k = 0; k < (int)LightPosition.Max; k++)
            {
                // Light levels are truncated to int, so 45.7 becomes 45.
                pl.PreLight[k] = (int)inData[k + 1];
                // Offsets go through the PreAlignCamSettingInfo indexer, which throws
                // InvalidValueException outside its range (default -30..30), so one such value
                // leaves setParameter before the entry is added. The destination steps by fixed 4
                // and 8 while the source steps by maxLight; with maxLight = 4, slots 5..8 fill
                // offsets 0..3, slots 9..12 fill 4..7 and slots 13..16 fill 8..11.
                pl.PreAlignSetting[k] = inData[k + maxLight + 1];
                pl.PreAlignSetting[k + 4] = inData[k + maxLight + 1 + maxLight];
                pl.PreAlignSetting[k + 8] = inData[k + maxLight + 1 + maxLight + maxLight];
            }
			// Each accepted line appends a new entry; entries with the same name are kept side by
			// side, not merged.
			preSettings.Add(pl);
		}

		// ファイルに各パラメータを数値で出力
		protected override void storeParameters(StreamWriter writer)
		{
			if (writer == null) throw new NullReferenceException("PreAlignSettingFile.storeParameters() writer is null");
            
			// The timestamp and column header go out as lines starting with #, ahead of the data
			// lines.
			writer.WriteLine("# " + StampTools.TimeNowStamp());
            // The column set must match what setParameter expects under the same flag. A file
            // written with the dimmer column but read with the flag off loses the file name,
            // because the 20-item check only runs when the flag is set.
            if (envParam.PreAlignDimmerEnabled)
            {
                writer.WriteLine("#  PreSetName |  PreMarkSize  | Cam1Spot | Cam2Spot | Cam1Ring | Cam2Ring | Cam1XOffset | Cam1YOffset | Cam2XOffset | Cam2YOffset | Cam1CenterX | Cam1CenterY | Cam2CenterX | Cam2CenterY | Cam1MargineX | Cam1MargineY | Cam2MargineX | Cam2MargineY | PreDimmerFile");
                writer.WriteLine("#");
                for (int j = 0; j < preSettings.Count; j++)
                {
                    StringBuilder sb = new StringBuilder(64);
                    sb.Append("PreAlignSetting = ");
                    sb.Append(preSettings[j].PreSetName + ", ");
                    sb.Append(preSettings[j].PreMarkSize + ", ");
                    // Indices are fixed: four lights and twelve offsets, in the same order
                    // setParameter reads them back.
                    sb.Append(preSettings[j].PreLight[0] + ", ");
                    sb.Append(preSettings[j].PreLight[1] + ", ");
                    sb.Append(preSettings[j].PreLight[2] + ", ");
                    sb.Append(preSettings[j].PreLight[3] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[0] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[1] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[2] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[3] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[4] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[5] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[6] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[7] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[8] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[9] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[10] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[11] + ", ");
                    // The file name ends the line; an empty name still leaves the line ending in a
                    // comma and a space.
                    sb.Append(preSettings[j].PreDimmFileName);
                    writer.WriteLine(sb.ToString());
                }
            }
            else
            {
                writer.WriteLine("#  PreSetName |  PreMarkSize  | Cam1Spot | Cam2Spot | Cam1Ring | Cam2Ring | Cam1XOffset | Cam1YOffset | Cam2XOffset | Cam2YOffset | Cam1CenterX | Cam1CenterY | Cam2CenterX | Cam2CenterY | Cam1MargineX | Cam1MargineY | Cam2MargineX | Cam2MargineY");
                writer.WriteLine("#");
                for (int j = 0; j < preSettings.Count; j++)
                {
                    StringBuilder sb = new StringBuilder(64);
                    sb.Append("PreAlignSetting = ");
                    sb.Append(preSettings[j].PreSetName + ", ");
                    sb.Append(preSettings[j].PreMarkSize + ", ");
                    sb.Append(preSettings[j].PreLight[0] + ", ");
                    sb.Append(preSettings[j].PreLight[1] + ", ");
                    sb.Append(preSettings[j].PreLight[2] + ", ");
                    sb.Append(preSettings[j].PreLight[3] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[0] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[1] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[2] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[3] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[4] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[5] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[6] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[7] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[8] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[9] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[10] + ", ");
                    sb.Append(preSettings[j].PreAlignSetting[11]);
                    writer.WriteLine(sb.ToString());
                }
            }
		}

		#region /// field preSettings にかかわるプロパティ
		public int Count
		{
			get
			{
				return preSettings.Count;
			}
		}

		public PreAlignSettings CurrentPreAlignSettings()
		{
            // Returns a copy of the entry at currentIndex[0], so edits to the result do not reach
            // the list. An empty list makes the List indexer throw ArgumentOutOfRangeException.
            return new PreAlignSettings(preSettings[currentIndex[0]]);
		}

		#endregion

		// field preSettings にかかわる処理
		public void Add(PreAlignSettings value)
		{
			// Null is ignored here, whereas InsertFirst throws for null.
			if (value==null)
			{
				return;
			}
			try
			{
				preSettings.Add(new PreAlignSettings(value));
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public void Remove(int idx)
		{
			// Indexes outside 0..Count-1 throw IndexOutOfRangeException before the list is
			// touched.
			if ((idx < 0) || (idx >= preSettings.Count))
			{
				throw new IndexOutOfRangeException("idx=" + idx);
			}
			preSettings.RemoveAt(idx);
		}

		public List<PreAlignSettings> GetList()
		{
            // A new list of copies is built, so adding to it or removing from it does not change
            // this file's entries.
            List<PreAlignSettings> preSets = new List<PreAlignSettings>();
			try
			{
				for (int i = 0; i < preSettings.Count; i++)
				{
					preSets.Add(new PreAlignSettings(preSettings[i]));
				}
			}
			catch (Exception e)
			{
				throw e;
			}
			return preSets;
		}

        public void InsertFirst(PreAlignSettings val)
        {
            if (val == null)
            {
                throw new NullReferenceException("val=null InsertFirst().PreAlignSettings.cs");
            }
            // Puts a copy at index 0 and shifts the rest down, so storeParameters writes it first.
            preSettings.Insert(0,new PreAlignSettings(val));
        }

        public OblelorEnvParamEDi EnvParamSet
        {
            set
            {
                // The reference is stored as given, so later changes to that object also change
                // which layout is read and written.
                this.envParam = value;
            }
        }
    }
}
