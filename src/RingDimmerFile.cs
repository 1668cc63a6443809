/*
 * Holds a list of ring-light settings for a recipe, turns each configuration row into a RingDimmer
 * and writes the rows back, and steps through the list per channel for sequential lighting with
 * retries. The layout of every row depends on the coaxial and transmitted-light flags in envParam,
 * so EnvParamSet must be applied before rows are parsed or written. Start records each channel's
 * position and retry budget, NextIndex advances cyclically, and IsEnd reports when a channel has
 * come back round to where it started. Entries that are stored or handed out are new RingDimmer
 * objects built from the given or stored ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Oblelor.McLibs;
using V = Oblelor.McLibs.Values;
using LCC = Oblelor.McLibs.LogChannelConstants;
using IV = Oblelor.McLibs.InitValue;
using CS = Oblelor.McLibs.CompareString;
using LM = Oblelor.McLibs.Logger;
using LC = Oblelor.McLibs.LogChannelId;

namespace Oblelor.RecipeFile
{
	public class RingDimmerFile :ConfigFile
	{

		List<RingDimmer> dimmer;//リングライトデータ
		string fname = string.Empty;//自身のファイル名
		int[] currentIndex = new int[RingDimmer.MaxChannel];//チャンネル毎のリングライトインデックス
		public int RetryCount = 1;//チャンネル毎のリトライ回数
		public string[] ColorLabel = new string[6];//各リングライト名称（赤、緑、青）
		/// <summary>
		/// Reads and writes straight through to envParam, so after EnvParamSet replaces that object
		/// this property reports and changes the new one.
		/// </summary>
		public bool CoaxialLightEnabled { get { return envParam.LedLightControllerCoaxialLightEnabled; } set { envParam.LedLightControllerCoaxialLightEnabled = value; } }//同軸ライトON
		public bool TransLightEnabled { get { return envParam.AlignTransmittedLightEnabled; } set { envParam.AlignTransmittedLightEnabled = value; } }//透過ライトON
		/// <summary>
		/// Sets the range setParameter accepts: 0 to 15 when false, 0 to 100 when true.
		/// </summary>
		public bool PercentageMode = false;//％モード（外部LEDライト用）
		private OblelorEnvParamEDi envParam = new OblelorEnvParamEDi();
		private int[] startPos = new int[RingDimmer.MaxChannel];//リトライ開始時のインデックス
		private int[] retryCnt = new int[RingDimmer.MaxChannel];//シーケンシャル処理においてのリトライ回数

		public RingDimmerFile()
		{
			dimmer = new List<RingDimmer>();
		}

		//初期化
		protected override void initialize()
		{
			// Leaves an empty list with every channel at index 0 and the default retry count of 1.
			Clear();
			InitIndex();
			RetryCount = 1;
		}

		/// <summary>
		/// リストをクリアする
		/// </summary>

		public void Clear()
		{
			dimmer.Clear();
		}

		/// <summary>
		/// ファイルをオープンする
		/// </summary>
		/// <param name="path">ファイルのパス</param>
		public override void Load(string path)
		{
			try
			{
				base.Load(path);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// ファイルを保存する
		/// </summary>
		/// <param name="path">ファイルのパス</param>
		public override void Save(string path)
		{
			try
			{
				base.Save(path);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Accepts two kinds of row: "RetryCount, n", and a ringdimmer row whose token count
		/// decides how many step groups (type) it holds. The keyword comes first and an optional
		/// high/low comes last. A group has three ring values plus one value for each enabled extra
		/// light. Rows of any other length are ignored.
		/// </summary>
		protected override void setParameter(List<string> args)
		{
			if (args == null) return;
			int count = args.Count;
			if (count <= 0) return;

			int type = 0;
			int[] durationRingData = new int[22];
			// With no extra lights, types 2 and 3 accept the row with or without a trailing
			// position, e.g. 9 values + keyword = 10 tokens, or 11 with a position. Type 4, and
			// every layout with an extra light, needs the position token, e.g. coaxial only at
			// type 3 is 3×4 + 2 = 14.
			if ((count == 10 && !envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled) || (count == 11 && !envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled) ||
				(count == 14 && envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled) ||
				(count == 14 && !envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled) ||
				(count == 17 && envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)) type = 3;
			else if ((count == 7 && !envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled) || (count == 8 && !envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled) ||
				(count == 10 && envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled) ||
				(count == 10 && !envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled) ||
				(count == 12 && envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)) type = 2;
			else if ((count == 14 && !envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled) ||
				(count == 18 && envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled) ||
				(count == 18 && !envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled) ||
				(count == 22 && envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)) type = 4;
			else if (count == 2 && CompareString.Lower(args[0], "RetryCount"))
			{
				int cnt;
				// A value below 1, or one that does not parse, leaves RetryCount unchanged, so
				// this path only ever sets it to 1 or more.
				if (int.TryParse(args[1], out cnt) && cnt >= 1) RetryCount = cnt;
				return;
			}
			else return;


			// The type was chosen from the token count alone, so a row of matching length with
			// another keyword is still dropped here.
			if (!CompareString.Lower(args[0], "ringdimmer")) return;
			RingDimmer dmr = new RingDimmer();

			// The value count is 3 per group, 4 with one extra light and 5 with both; e.g. type 4
			// with both lights reads args[1] to args[20].
			int useChCount = type * 3;
			if (envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled) useChCount = type * 5;
			else if ((envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled) ||
				(!envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)) useChCount = type * 4;

			int i;
			int dat;
			for (i = 0; i < useChCount; i++)
			{
				// A value that fails to parse or falls outside the active range becomes 0; the row
				// itself is still accepted.
				if (!PercentageMode)
				{
					if (int.TryParse(args[i + 1], out dat) &&
					   dat >= 0 && dat <= 15) durationRingData[i] = dat;
					else durationRingData[i] = 0;
				}
				else
				{
					if (int.TryParse(args[i + 1], out dat) &&
					   dat >= 0 && dat <= 100) durationRingData[i] = dat;
					else durationRingData[i] = 0;
				}
			}
			// The position is read only when a token remains after the values, and only high or
			// low (any case) is applied. Anything else keeps the new RingDimmer's default
			// position.
			if (count == (useChCount + 2))
			{
				if (CS.Lower(args[useChCount + 1], "high") || CS.Lower(args[useChCount + 1], "low"))
					dmr.LightPosition = (V.LightPosition)Enum.Parse(typeof(V.LightPosition), args[useChCount + 1], true);
			}
			// Unpacks the flat values group by group: with no extra lights, group i occupies
			// indexes 3i to 3i+2, e.g. group 2 takes durationRingData[6], [7] and [8] as Ring1,
			// Ring2 and Ring3. In the wider layouts the extra lights follow the rings within each
			// group.
			for (i = 0; i < type; i++)
			{
				if (!envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled)
				{
					dmr.Ring1[i] = durationRingData[(i * 3)];
					dmr.Ring2[i] = durationRingData[(i * 3) + 1];
					dmr.Ring3[i] = durationRingData[(i * 3) + 2];
				}
				else if (envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled)
				{
					dmr.Ring1[i] = durationRingData[(i * 4)];
					dmr.Ring2[i] = durationRingData[(i * 4) + 1];
					dmr.Ring3[i] = durationRingData[(i * 4) + 2];
					dmr.CoaxialLight[i] = durationRingData[(i * 4) + 3];
				}
				else if (!envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)
				{
					dmr.Ring1[i] = durationRingData[(i * 4)];
					dmr.Ring2[i] = durationRingData[(i * 4) + 1];
					dmr.Ring3[i] = durationRingData[(i * 4) + 2];
					dmr.TransLight[i] = durationRingData[(i * 4) + 3];
				}
				else if (envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)
				{
					dmr.Ring1[i] = durationRingData[(i * 5)];
					dmr.Ring2[i] = durationRingData[(i * 5) + 1];
					dmr.Ring3[i] = durationRingData[(i * 5) + 2];
					dmr.CoaxialLight[i] = durationRingData[(i * 5) + 3];
					dmr.TransLight[i] = durationRingData[(i * 5) + 4];
				}
			}
			dimmer.Add(dmr);
		}


		/// <summary>
		/// Writes a timestamp comment, a label header built from ColorLabel, the RetryCount line
		/// and then one RingDimmer line per entry in list order.
		/// </summary>
		protected override void storeParameters(StreamWriter writer)
		{
			if (writer == null) throw new NullReferenceException("RingDimmmerFile.storeParameters() writer is null");
			writer.WriteLine("# " + StampTools.TimeNowStamp());
			writer.WriteLine("#              Ch0   |  Ch1  |  Ch2  |  ch3   position");
			// The label line uses ColorLabel[0] to [2], adds [3] when exactly one extra light is
			// on and adds [3] and [4] when both are. The coaxial-only and transmitted-only layouts
			// write identical labels.
			if (!envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled)
			{
				writer.WriteLine("#RingDimmer= " + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", "
													  + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", "
													  + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] +
													  ", high/low");
				writer.WriteLine("#");
			}
			else if (envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled)
			{
				writer.WriteLine("#RingDimmer= " + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", " + ColorLabel[3] + ", "
													  + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", " + ColorLabel[3] + ", "
													  + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", " + ColorLabel[3] +
													  ", high/low");
				writer.WriteLine("#");
			}
			else if (!envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)
			{
				writer.WriteLine("#RingDimmer= " + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", " + ColorLabel[3] + ", "
													  + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", " + ColorLabel[3] + ", "
													  + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", " + ColorLabel[3] +
													  ", high/low");
				writer.WriteLine("#");
			}
			else if (envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)
			{
				writer.WriteLine("#RingDimmer= " + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", " + ColorLabel[3] + ", " + ColorLabel[4] + ", "
													  + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", " + ColorLabel[3] + ", " + ColorLabel[4] + ", "
													  + ColorLabel[0] + ", " + ColorLabel[1] + ", " + ColorLabel[2] + ", " + ColorLabel[3] + ", " + ColorLabel[4] +
													  ", high/low");
				writer.WriteLine("#");
			}
			writer.WriteLine("RetryCount = " + RetryCount.ToString());
			for (int i = 0; i < dimmer.Count; i++)
			{
				StringBuilder sb = new StringBuilder(64);
				sb.Append("RingDimmer = ");
				// Every row gets four groups whatever type it was read as. With no extra lights a
				// saved row has 12 values plus the keyword and a position, 14 tokens, which
				// setParameter reads back as type 4.
				for (int j = 0; j < 4; j++)
				{
					if (!envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled)
						sb.Append(dimmer[i].Ring1[j] + ", " + dimmer[i].Ring2[j] + ", " + dimmer[i].Ring3[j] + ", ");
					else if (envParam.LedLightControllerCoaxialLightEnabled && !envParam.AlignTransmittedLightEnabled)
						sb.Append(dimmer[i].Ring1[j] + ", " + dimmer[i].Ring2[j] + ", " + dimmer[i].Ring3[j] + ", " + dimmer[i].CoaxialLight[j] + ", ");
					else if (!envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)
						sb.Append(dimmer[i].Ring1[j] + ", " + dimmer[i].Ring2[j] + ", " + dimmer[i].Ring3[j] + ", " + dimmer[i].TransLight[j] + ", ");
					else if (envParam.LedLightControllerCoaxialLightEnabled && envParam.AlignTransmittedLightEnabled)
						sb.Append(dimmer[i].Ring1[j] + ", " + dimmer[i].Ring2[j] + ", " + dimmer[i].Ring3[j] + ", " + dimmer[i].CoaxialLight[j] + ", " + dimmer[i].TransLight[j] + ", ");
				}
				// High is written as "high" and any other position as "low".
				sb.Append(dimmer[i].LightPosition == V.LightPosition.High ? "high" : "low");
				writer.WriteLine(sb.ToString());
			}
		}

		/// <summary>
		/// Only currentIndex is reset; startPos and retryCnt keep their values until Start is
		/// called.
		/// </summary>
		public void InitIndex()
		{
			IV.Set(currentIndex, 0);
		}
		public void NextIndex()
		{
			for (int i = 0; i < currentIndex.Length; i++) NextIndex(i);
		}
		public void NextIndex(int chno)
		{
			if (chno < 0 || chno >= currentIndex.Length) throw new IndexOutOfRangeException("RingDimmerFile.NextIndex chno=" + chno);
			// Each call uses up one retry, and the index moves only when the count reaches 0. With
			// RetryCount 2, two successive calls are spent on each entry before moving on.
			retryCnt[chno]--;
			if (retryCnt[chno] <= 0)
			{
				// Wraps to 0 after the last entry; on an empty list the index stays 0.
				if (currentIndex[chno] + 1 < Count) currentIndex[chno]++;
				else currentIndex[chno] = 0;
				// Arriving back at startPos leaves retryCnt at 0 or below, which is what IsEnd
				// tests; anywhere else the budget is refilled. Example with 3 entries, RetryCount
				// 1 and start 0: three calls move to 1, 2 and then 0, and IsEnd becomes true.
				if (startPos[chno] != currentIndex[chno]) retryCnt[chno] = RetryCount;
			}
		}

		public int Count
		{
			get { return dimmer.Count; }
		}
		public RingDimmer CurrentChanDimmer(int chno)
		{
			// chno must be 0 to MaxChannel-1 and the list must be non-empty, or indexing throws.
			// The result is a new RingDimmer built from the entry at the channel's current
			// position.
			return (new RingDimmer(dimmer[currentIndex[chno]]));
		}
		public int[] CurrentChanIndex
		{
			get
			{
				// A fresh array is returned, so changes made by the caller don't move the
				// channels.
				int[] indexes = new int[RingDimmer.MaxChannel];
				for (int i = 0; i < indexes.Length; i++) indexes[i] = currentIndex[i];
				return indexes;
			}
		}
		public void Add(RingDimmer value)
		{
			// A null value is ignored silently, whereas InsertFirst throws on null.
			if (value == null) return;
			try
			{
				dimmer.Add(new RingDimmer(value));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		public List<RingDimmer> GetList()
		{
			// The result holds new RingDimmer objects built from each entry, in stored order.
			List<RingDimmer> values = new List<RingDimmer>();
			try
			{
				for (int i = 0; i < dimmer.Count; i++)
				{
					values.Add(new RingDimmer(dimmer[i]));
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return values;
		}
		public void InsertFirst(RingDimmer val)
		{
			if (val == null)
				throw new NullReferenceException("val=null InsertFirst().RingDimmerFile.cs");
			// currentIndex and startPos keep their numbers, so after the insert each channel
			// points one entry earlier in the previous order.
			dimmer.Insert(0, new RingDimmer(val));
		}
		public void Start()
		{
			// Snapshots every channel's current position as its end marker and gives each channel
			// a full retry budget. It must run before the NextIndex/IsEnd cycle.
			for (int i = 0; i < startPos.Length; i++)
			{
				startPos[i] = currentIndex[i];
				retryCnt[i] = RetryCount;
			}
		}
		public bool IsEnd(int chno)
		{
			// True only once the channel is back at its start position with its retry budget
			// spent, which NextIndex produces after a full round.
			if (currentIndex[chno] == startPos[chno] && retryCnt[chno] <= 0) return true;
			return false;
		}

		/// <summary>
		/// Replacing the parameter object changes the row layout used by later parses and writes,
		/// and what CoaxialLightEnabled and TransLightEnabled read and set.
		/// </summary>
		public OblelorEnvParamEDi EnvParamSet { set { envParam = value; } }

	}
}
