/*
 * Builds a plotting layout from the headers of one or more vector data files, a boot file and a
 * plot config file, and writes or reads it as "Name = value" text. LoadFromData reads the boot
 * file through UpdateBootCfgInfo, opens the first data file (or the start file an OVL list names)
 * and merges every further file's page parameters into it with checkParams. It then derives band
 * sizes and board and plot origins in makeOVFParams or the OVF2 path, orders the passes in
 * makePlotOrder and rescales with changeResolution. BootCfg is the shared state: UpdateBootCfgInfo
 * and Save set it, the make methods, setParameter and storeParameters read it, and LoadFromData
 * sets it back to null when done. Load resets the fields and reads the boot file before any line
 * is parsed, so that array sizes and index limits are known.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Oblelor.McLibs;
using Oblelor.ReVectors;
using MachineType = Oblelor.McLibs.Values.MachineType;
using EdacType = Oblelor.McLibs.Values.EdacType;

namespace Oblelor.RecipeFile
{
	/// <summary>
	/// Plotting configuration built from vector plot data and the boot settings, written and read
	/// as "Name = value" text lines. Array sizes follow the boot file's head count and head pitch,
	/// or its plot count on OBLELOR6O.
	/// </summary>
	public class OblelorDataConfig : ConfigFile
	{
		public const Int32 MaxDataCol = 150;
		public const Int32 MaxDataRow = 150;

		/// <summary>
		/// Length of one dot: 0.001, 0.002 or 0.0005 for OVF data, and 0.00001 for OVF2/OVL until
		/// changeResolution replaces it with Resolution.
		/// </summary>
		public Double DotPitch;
		/// <summary>
		/// Number of passes written out; it bounds the StartX, EndX, StartY and BandNo loops in
		/// ToString and storeParameters, so it must not exceed those arrays' lengths.
		/// </summary>
		public Int32  PlotCount;
		public Int32  BandWidth;
		public Int32  BandHeight;
		public Int32  BandPitch;
		public Int32  PartHeight;
		/// <summary>
		/// Last partition index, one less than the partition count in makeOVF2Params.
		/// </summary>
		public Int32  PartMaxNo;
		/// <summary>
		/// BandMin and BandMax bound the half-open band range [BandMin, BandMax) that makePlotOrder
		/// marks as plotted.
		/// </summary>
		public Int32  BandMin;
		public Int32  BandMax;
		public Int32  SpaceX;
		/// <summary>
		/// StartX, EndX and StartY are indexed by pass number, from 0 to PlotCount - 1.
		/// </summary>
		public Int32[] StartX;
		public Int32[] EndX;
		public Int32[] StartY;
		/// <summary>
		/// Indexed [head, pass]; makePlotOrder fills it with -1 wherever a head has no band for
		/// that pass.
		/// </summary>
		public Int32[,] BandNo;
		/// <summary>
		/// 1 is top and 2 is bottom, as in BoardFaceToString and setParameter.
		/// </summary>
		public Int32 BoardFace;
		public OblelorPointD BoardOrigin;
		public OblelorPointD PlotOrigin;
		public OblelorRectD PlotSize;
		/// <summary>
		/// Set by LoadFromData to OVF, OVF2 or OVL from the first data file; makeOVFParams compares
		/// it to pick a path, and any other value throws there.
		/// </summary>
		public String Format = "OVF";
		/// <summary>
		/// Many methods dereference this. LoadFromData sets it to null when it finishes, so
		/// ToString and storeParameters test it before use.
		/// </summary>
		public OblelorBootFile BootCfg;
		/// <summary>
		/// Head count for the BandNo lines in ToString; it comes from the boot file in Save and,
		/// outside OBLELOR6O, in UpdateBootCfgInfo.
		/// </summary>
		public Int32 NumHead;
		public Int32 EdacBandWidth;
		public Int32 Page = 1;
		/// <summary>
		/// Its lowercased text picks forward, backward, spiral or alternating pass order in
		/// makePlotOrder.
		/// </summary>
		public OblelorPlotDirection PlotDirection = new OblelorPlotDirection();
		/// <summary>
		/// Target dot pitch that changeResolution converts OVF2/OVL values to; makeOVFParams copies
		/// it from the boot file.
		/// </summary>
		public Double Resolution = 0.001;
		public String PlotCfgName = String.Empty;
		public String BootCfgName = String.Empty;

		/// <summary>
		/// Written as the CfgType value at the top of both text layouts.
		/// </summary>
		private readonly String CFGTYPE_DATA = "Data";

		public OblelorDataConfig()
			: base()
		{
			initialize();
		}

		/// <summary>
		/// Resets the plot values to defaults; Page, PlotDirection, Resolution and the two file
		/// names are left as they are.
		/// </summary>
		protected override void initialize()
		{
			Format    = "OVF";
			NumHead   = OblelorBootFile.DEFAULT_NUM_HEAD;
			BootCfg = new OblelorBootFile();
			DotPitch = 0.001;
			// PlotCount equals the default array length below, so ToString can index StartX, EndX
			// and StartY on a fresh object.
			PlotCount = OblelorBootFile.DEFAULT_HEAD_PITCH;
			EdacBandWidth = 0;
			BandWidth = 0;
			BandHeight = 0;
			BandPitch = (Int32)(OblelorBootFile.DEFAULT_BAND_PITCH * 1000);
			PartHeight = 0;
			PartMaxNo = 0;
			BandMin = 0;
			BandMax  = 0;
			SpaceX = 0;

			StartX = new Int32[OblelorBootFile.DEFAULT_HEAD_PITCH];
			InitValue.Set(StartX);

			EndX = new Int32[OblelorBootFile.DEFAULT_HEAD_PITCH];
			InitValue.Set(EndX);

			StartY = new Int32[OblelorBootFile.DEFAULT_HEAD_PITCH];
			InitValue.Set(StartY);

			// Fixed at the most heads by the largest head pitch until makePlotOrder sizes it as head
			// count by head pitch.
			BandNo = new Int32[OblelorBootFile.MAX_NUM_HEAD, OblelorBootFile.MAX_NUM_HEAD_PITCH];

			BoardFace = 1;  // top
			BoardOrigin = new OblelorPointD();
			PlotOrigin  = new OblelorPointD();
			PlotSize =  new OblelorRectD();
			PlotSize.Zero();
		}

		/// <summary>
		/// Pads the name to 16 characters on the left and adds " =", so the values of all lines
		/// start in the same column.
		/// </summary>
		private String ParamName(String str)
		{
			return String.Format("{0,-16} =", str);
		}

		/// <summary>
		/// Produces the text that Save writes: the CfgType header, the scalars, StartX, EndX and
		/// StartY per pass, BandNo for each head and pass, then the board values, with "#" lines
		/// between groups. EdacBandWidth is included only when a boot file is held whose EdacType
		/// is BOTH.
		/// </summary>
		public override String ToString()
		{
			StringBuilder buf = new StringBuilder();     
			buf.AppendFormat("{0} {1}", ParamName("CfgType"), CFGTYPE_DATA);
			buf.AppendLine();
			buf.AppendLine("#");

			buf.AppendFormat("{0} {1:f8}", ParamName("DotPitch"), DotPitch);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}", ParamName("PlotCount"), PlotCount);
			buf.AppendLine();

			if (BootCfg != null && BootCfg.EdacType == EdacType.BOTH)
			{
				buf.AppendFormat("{0} {1}", ParamName("EdacBandWidth"), EdacBandWidth);
				buf.AppendLine();
			}

			buf.AppendFormat("{0} {1}", ParamName("BandWidth"), BandWidth);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}", ParamName("BandHeight"), BandHeight);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}", ParamName("BandPitch"), BandPitch);
			buf.AppendLine();
			buf.AppendLine("#");
			buf.AppendFormat("{0} {1}", ParamName("PartHeight"), PartHeight);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}", ParamName("PartMaxNo"), PartMaxNo);
			buf.AppendLine();
			buf.AppendLine("#");
			buf.AppendFormat("{0} {1}", ParamName("BandMin"), BandMin);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}", ParamName("BandMax"), BandMax);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}", ParamName("SpaceX"), SpaceX);
			buf.AppendLine();
			buf.AppendLine("#");
			for (Int32 i = 0; i < PlotCount; i++)
			{
				buf.AppendFormat("{0} {1}, {2}", ParamName("StartX"), i, StartX[i]);
				buf.AppendLine();
				buf.AppendFormat("{0} {1}, {2}", ParamName("EndX"), i, EndX[i]);
				buf.AppendLine();
				buf.AppendFormat("{0} {1}, {2}", ParamName("StartY"), i, StartY[i]);
				buf.AppendLine();
				buf.AppendLine("#");
			}

			// Lines come head by head; for example, 2 heads and 3 passes give 6 BandNo lines,
			// (0,0) to (0,2) and then (1,0) to (1,2).
			for (Int32 j = 0; j < NumHead; j++)
			{
				for (Int32 i = 0; i < PlotCount; i++)
				{
					buf.AppendFormat("{0} {1}, {2}, {3}", ParamName("BandNo"), j, i, BandNo[j, i]);
					buf.AppendLine();
				}
			}

			buf.AppendLine("#");
			// Written as a word; setParameter reads back only "top" and "bottom".
			buf.AppendFormat("{0} {1}", ParamName("BoardFace"), BoardFaceToString(BoardFace));
			buf.AppendLine();
			buf.AppendFormat("{0} {1}", ParamName("BoardOrigin"), BoardOrigin.ToString());
			buf.AppendLine();
			buf.AppendFormat("{0} {1}", ParamName("PlotOrigin"), PlotOrigin.ToString());
			buf.AppendLine();
			buf.AppendFormat("{0} {1}", ParamName("PlotSize"), PlotSize.ToString(6));
			buf.AppendLine();

			return buf.ToString();
		}

		/// <summary>
		/// Maps 1 to "top", 2 to "bottom" and anything else to "unknown". setParameter rejects
		/// "unknown", so a text holding it fails to load.
		/// </summary>
		public String BoardFaceToString(Int32 face)
		{
			String tmp;

			switch (face)
			{
				case 1:
					tmp = "top";
					break;
				case 2:
					tmp = "bottom";
					break;
				default:
					tmp = "unknown";
					break;
			}
			return tmp;
		}

		/// <summary>
		/// Throws BadFileNameException for a null or empty name. Before the text is built, it
		/// rereads the boot file so that NumHead follows its head count.
		/// </summary>
		public override void Save(String fname)
		{
			if (String.IsNullOrEmpty(fname))
				throw new BadFileNameException();
			StreamWriter writer = null;

			try
			{
				String dir = Path.GetDirectoryName(fname);

				if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
					Directory.CreateDirectory(dir);

				try
				{
					BootCfg = new OblelorBootFile();
					BootCfg.Read(BootCfgName);
					NumHead = BootCfg.HeadCount;
				}
				catch { }

				// The text is made before the file is opened, so a failure leaves the old file
				// whole. The directory is created first so that the writer can open a path whose
				// folders do not exist yet.
				String text = ToString();
				writer = new StreamWriter(fname);
				writer.Write(text);
			}
			catch (Exception err)
			{
				throw err;
			}
			finally
			{
				// The writer is closed whether or not Write succeeded.
				if (writer != null)
					writer.Close();
			}
		}

		/// <summary>
		/// Follows the same steps as Save(String), but writes the face-tagged layout from
		/// ToString(face).
		/// </summary>
		public void Save(String fname, Int32 face)
		{
			if (String.IsNullOrEmpty(fname))
			    throw new BadFileNameException();
			StreamWriter writer = null;

			try
			{
				String dir = Path.GetDirectoryName(fname);

				if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
				    Directory.CreateDirectory(dir);

				try
				{
					BootCfg = new OblelorBootFile();
					BootCfg.Read(BootCfgName);
					NumHead = BootCfg.HeadCount;
				}
				catch { }
				StringBuilder sb = new StringBuilder();
				sb.Append(ToString(face));
				writer = new StreamWriter(fname);
				writer.Write(sb.ToString());
			}
			catch (Exception err)
			{
				throw err;
			}
			finally
			{
				if (writer != null)
				    writer.Close();
			}
		}

		/// <summary>
		/// Index 0 is top and 1 is bottom. ToString(face) and GetPlotOrigin use this 0/1 numbering,
		/// while BoardFace uses 1/2.
		/// </summary>
		String[] faceName = new String[]
		{"top","bottom"};

		/// <summary>
		/// Every value line carries the face word after the "=", for example "PlotCount = top, 4".
		/// Unlike ToString(), it always writes EdacBandWidth and leaves out BandMin, BandMax,
		/// SpaceX, StartY and BandNo. A face other than 0 or 1 throws IndexOutOfRangeException on
		/// faceName.
		/// </summary>
		public String ToString(Int32 face)
		{
			String str;
			StringBuilder buf = new StringBuilder();

			str = faceName[face];

			buf.AppendLine("#");
			buf.AppendFormat("{0} {1}", ParamName("CfgType"), CFGTYPE_DATA);
			buf.AppendLine();
			buf.AppendLine("#");

			buf.AppendFormat("{0} {1}, {2:f8}", ParamName("DotPitch"), str, DotPitch);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}, {2}", ParamName("PlotCount"), str, PlotCount);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}, {2}", ParamName("EdacBandWidth"), str, EdacBandWidth);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}, {2}", ParamName("BandWidth"), str, BandWidth);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}, {2}", ParamName("BandHeight"), str, BandHeight);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}, {2}", ParamName("BandPitch"), str, BandPitch);
			buf.AppendLine();
			buf.AppendLine("#");
			buf.AppendFormat("{0} {1}, {2}", ParamName("PartHeight"), str, PartHeight);
			buf.AppendLine();
			buf.AppendFormat("{0} {1}, {2}", ParamName("PartMaxNo"), str, PartMaxNo);
			buf.AppendLine();
			buf.AppendLine("#");
			buf.AppendLine("#");

			for (Int32 i = 0; i < PlotCount; i++)
			{
				buf.AppendFormat("{0} {1}, {2}, {3}", ParamName("StartX"), str, i, StartX[i]);
				buf.AppendLine();
				buf.AppendFormat("{0} {1}, {2}, {3}", ParamName("EndX"), str, i, EndX[i]);
				buf.AppendLine();
				buf.AppendLine("#");
			}
			buf.AppendLine("#");

			buf.AppendFormat("{0} {1}, {2}", ParamName("BoardFace"), str, BoardFaceToString(BoardFace));
			buf.AppendLine();
			buf.AppendFormat("{0} {1}, {2}", ParamName("BoardOrigin"), str, BoardOrigin.ToString());
			buf.AppendLine();
			buf.AppendFormat("{0} {1}, {2}", ParamName("PlotOrigin"), str, PlotOrigin.ToString());
			buf.AppendLine();
			buf.AppendFormat("{0} {1}, {2}", ParamName("PlotSize"), str, PlotSize.ToString(6));
			buf.AppendLine();
			return buf.ToString();
		}

		/// <summary>
		/// fileName must hold at least fileNum names, and fileNum must be positive. The first file
		/// alone decides the format, and surface is passed to each reader as the side.
		/// </summary>
		public void LoadFromData(String[] fileName, Int32 fileNum, Int32 surface)
		{
			OvfFileReader ovf = null;
			OvfFileReader tmp = null;

			// The boot file is read before any data file is opened, so a bad boot file fails the
			// load early and the make methods have BootCfg to work with.
			UpdateBootCfgInfo();
			OvfPageParam param;
			Int32 side = surface;

			if (fileNum <= 0)
			{
				throw new InvalidValueException("Bad file of number=" + fileNum.ToString());
			}

			String startFile = fileName[0];

			// The checks run in order OVF2, OVL, OVF, and the first one that matches sets Format;
			// for OVL the list file is loaded and its start file is opened instead.
			if (OvfFormatCheck.IsOvf2Format(fileName[0]))
			{
				Format = "OVF2";
				startFile = fileName[0];
			}
			else if (OvfFormatCheck.IsOvlFormat(fileName[0]))
			{
				Format = "OVL";
				OvlFileInfoList ovlInfoList = new OvlFileInfoList();
				try
				{
					ovlInfoList.Load(fileName[0]);
					startFile = ovlInfoList.StartFullName;
				}
				catch (Exception err)
				{
					throw err;
				}
			}
			else if (OvfFormatCheck.IsOvfFormat(fileName[0]))
			{
				Format = "OVF";
				startFile = fileName[0];
			}
			else
			{
				throw new Exception("Ovf, Ovf2 or Ovl format error");
			}

			try
			{
				// get start parameter
				ovf = new OvfFileReader();
				// These Debug traces are compiled in because DEBUG is defined at the top of this
				// source; they log timestamps around opening the start file.
				Debug.WriteLine(DateTime.Now.ToString("yy/MM/dd hh:mm:ss.fff") + " >>> ovf.Open( " + startFile + " ) Start");
				ovf.Open(startFile, side);
				Debug.WriteLine(DateTime.Now.ToString("yy/MM/dd hh:mm:ss.fff") + " >>> ovf.Open( " + startFile + " ) Now Open");
				ovf.Close();
				Debug.WriteLine(DateTime.Now.ToString("yy/MM/dd hh:mm:ss.fff") + " >>> ovf.Close( " + startFile + " ) Closed");
				param = ovf.Param;

				// compare
				for (Int32 i = 1; i < fileNum; i++)
				{
					tmp = new OvfFileReader();
					tmp.Open(fileName[i], side);
					tmp.Close();
					checkParams(param, tmp.Param);
					// Cleared after each close, so the finally block closes only a reader that an
					// exception left open.
					tmp = null;
				}
			}
			catch (Exception err)
			{
				throw err;
			}
			finally
			{
				if (ovf != null)
				{
					ovf.Close();
				}
				if (tmp != null)
				{
					tmp.Close();
				}
			}
			try
			{
				makeOVFParams(param);
				makePlotOrder(param);
				changeResolution();
				// BootCfg is dropped on success and on failure alike, so a later storeParameters
				// or ToString writes no boot lines and no EdacBandWidth.
				this.BootCfg = null;
			}
			catch (Exception err)
			{
				this.BootCfg = null;
				throw err;
			}
		}

		/// <summary>
		/// Merges next into org in place. The X/Y bounds become the union box, and BandHeight and
		/// PartMaxno take the larger value. Any difference in dot pitch, band width, band pitch,
		/// band space or partition height throws. Example: org Xmin 10, Xmax 500 merged with next
		/// Xmin 0, Xmax 400 leaves org at 0..500.
		/// </summary>
		private void checkParams(OvfPageParam org, OvfPageParam next)
		{
			if (org.DotPitch != next.DotPitch)
			{
				throw new Exception("Mismatch Data Files of DPI=" + next.DotPitch.ToString());
			}

			if (next.Xmin < org.Xmin) org.Xmin = next.Xmin;
			if (next.Ymin < org.Ymin) org.Ymin = next.Ymin;
			if (org.Xmax < next.Xmax) org.Xmax = next.Xmax;
			if (org.Ymax < next.Ymax) org.Ymax = next.Ymax;

			if (org.BandHeight < next.BandHeight) org.BandHeight = next.BandHeight;
			if (org.BandWidth != next.BandWidth)
			{
				throw new Exception("Mismatch Data Files of Band Width=" + next.BandWidth.ToString());
			}
			if (org.BandPitch != next.BandPitch)
			{
			    throw new Exception("Mismatch Data Files of Band Pitch=" + next.BandPitch.ToString());
			}
			if (org.BandSpace != next.BandSpace)
			{
			    throw new Exception("Mismatch_Data_Files_of_Band_Space=" + next.BandSpace.ToString());
			}
			if (org.PartHeight != next.PartHeight)
			{
			    throw new Exception("Mismatch Data Files of Partition Size=" + next.PartHeight.ToString());
			}
			if (org.PartMaxno < next.PartMaxno)
			{
                org.PartMaxno = next.PartMaxno;
            }
        }

		/// <summary>
		/// Reads the boot file named by BootCfgName. Any failure is reported as an OblelorException
		/// with the boot config alarm code. StartX, EndX and StartY are replaced with new zeroed
		/// arrays, whose length is PlotCount on OBLELOR6O and HeadPitch on other machines.
		/// </summary>
		public  void UpdateBootCfgInfo()
		{
			try
			{
				BootCfg = new OblelorBootFile();
				BootCfg.Read(BootCfgName);
			}
			catch
			{
				throw new  OblelorException(BootCfgName, (Int32)Oblelor.McLibs.Alarm.DIM.BOOT_CONFIG_FILE_IS_ABNORMAL);
			}

			// NumHead is updated only in the non-OBLELOR6O branch; OBLELOR6O keeps its earlier
			// value.
			if (BootCfg.MachineType == MachineType.OBLELOR6O)
			{
				PlotCount = BootCfg.PlotCount;
				StartX = new Int32[PlotCount];
				EndX = new Int32[PlotCount];
				StartY = new Int32[PlotCount];
			}
			else
			{
				NumHead = BootCfg.HeadCount;
				PlotCount = BootCfg.HeadPitch;
				StartX = new Int32[BootCfg.HeadPitch];
				EndX = new Int32[BootCfg.HeadPitch];
				StartY = new Int32[BootCfg.HeadPitch];
			}
		}

		/// <summary>
		/// Handles OVF data: a header code of 25400 gives DotPitch 0.001, 12700 gives 0.002 and
		/// 50800 gives 0.0005. Band values come straight from the header, and the origins follow
		/// the boot file's WorkPosition. OVF2 and OVL return right after makeOVF2Params.
		/// </summary>
		private void makeOVFParams(OvfPageParam param)
		{
			OblelorBootFile bcfg = BootCfg;
			Resolution = bcfg.Resolution;
			if (Format == "OVF")
			{
				if (param.DotPitch == 25400)
					DotPitch = 0.001;
				else if (param.DotPitch == 12700)
					DotPitch = 0.002;
				else if (param.DotPitch == 50800)
					DotPitch = 0.0005;
				else
					throw new Exception("Bad_DPI=" + param.DotPitch.ToString());
			}
			else if (Format == "OVF2")
			{
				try
				{
					makeOVF2Params(param, bcfg);
				}
				catch (Exception err)
				{
					// Only the message is kept; the original exception type and stack are not
					// carried over.
					throw new Exception(err.Message);
				}
				return;
			}
			else if (Format == "OVL")
			{
				try
				{
					makeOVF2Params(param, bcfg);
				}
				catch (Exception err)
				{
					throw new Exception(err.Message);
				}
				return;
			}
			else
			{
				throw new Exception("Ovf, Ovf2 or Ovl format error");
			}
			// The header band height minus one band space on each side, rounded. For example, 1000
			// with space 20 gives 1000 - 40 + 0.5, truncated to 960.
			BandHeight = (Int32)(param.BandHeight - param.BandSpace * 2.0 + 0.5);
			BandWidth = param.BandWidth;
			BandPitch = param.BandPitch;
			PartHeight = param.PartHeight;
			PartMaxNo = param.PartMaxno;

			// makePlotOrder divides Ymax by this pitch, so a zero pitch must stop the load here.
			if (param.BandPitch == 0)
			{
				throw new Exception("Bad_Band_Pitch=" + param.BandPitch.ToString());
			}

			SpaceX = (Int32)(param.BandSpace * DotPitch + 0.5);
			BoardFace = param.BoardFace;
            OblelorPlotCfgFile fcfg = new OblelorPlotCfgFile();

            // OBLELOR6O reads its plot settings through the per-face plot config reader.
            if (bcfg.MachineType == MachineType.OBLELOR6O)
		        fcfg = new OblelorPlotCfgFileFace();
			
			fcfg.Read(PlotCfgName);
			PlotDirection.Value = fcfg.PlotDirection.Value;
			BoardSizeD boardSize = new BoardSizeD();

			boardSize.CopyFrom(fcfg.BoardSize);
			// A board width or height that is not positive stops the load before any origin is
			// set.
			if (boardSize.Width <= 0.0 || boardSize.Height <= 0.0)
			    throw new Exception("Bad_Board_Size");

			// Starts with the board centred on the table. Each known WorkPosition below sets the
			// origin again, and an unknown one throws.
			BoardOrigin.X = bcfg.TableCenter.X - boardSize.Width / 2.0;
			BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;

			// Puts the board's right edge at WorkOrigin.X and centres it on WorkOrigin.Y. For
			// example, WorkOrigin (600, 300) and a 400 x 200 board give (200, 200).
			if (bcfg.WorkPosition == "RightCenter" || bcfg.WorkPosition == "RightMiddle")
			{
				BoardOrigin.X = bcfg.WorkOrigin.X - boardSize.Width;
				BoardOrigin.Y = bcfg.WorkOrigin.Y - boardSize.Height / 2.0;
			}
			else if (bcfg.WorkPosition == "LeftDown")
			{
				BoardOrigin.CopyFrom(bcfg.WorkOrigin);
			}
			else if (bcfg.WorkPosition == "CenterMiddle")
			{
				BoardOrigin.X = bcfg.TableCenter.X - boardSize.Width / 2.0;
				BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;
				BoardOrigin.Y += param.BposM[1] / 10000.0;  // Motor_YG_pos
			}
			else if (bcfg.WorkPosition == "LeftMiddle")
			{
				BoardOrigin.X = bcfg.WorkOrigin.X;
				BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;
			}
			else
			{
				throw new Exception("Work_Position_is_Undefined");
			}

			// Uses the header band height before the band spaces are removed.
			PlotSize.X = param.BandHeight * DotPitch;
			PlotSize.Y = bcfg.MaxPlotSize.Y;

			PlotOrigin.CopyFrom(bcfg.WorkOrigin);

			if (bcfg.WorkPosition == "RightCenter" || bcfg.WorkPosition == "RightMiddle")
			{
				PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
				// Centres the full band span between A1Origin.Y and A2Origin.Y, then moves by half
				// the band width beyond one pitch. Example: pitch 100, DotPitch 0.001, 2 heads and
				// head pitch 4 give a span of 0.8, so 0.4 is subtracted; a band width of 120
				// subtracts a further 20 * 0.001 / 2 = 0.01.
				PlotOrigin.Y = (bcfg.A1Origin.Y + bcfg.A2Origin.Y) / 2.0 - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
			}
			else if (bcfg.WorkPosition == "LeftDown")
			{
				PlotOrigin.CopyFrom(bcfg.WorkOrigin);
			}
			else if (bcfg.WorkPosition == "CenterMiddle")
			{
				PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
				PlotOrigin.Y = bcfg.TableCenter.Y - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
			}
			else if (bcfg.WorkPosition == "LeftMiddle")
			{
				PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
				PlotOrigin.Y = bcfg.TableCenter.Y - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
			}

			// Only 0, 3 or 4 alignment holes are accepted. The check comes last, so the origins
			// are already updated when it throws.
			if (param.HoleNum != 0 &&
				param.HoleNum != 3 &&
				param.HoleNum != 4)
			{
				throw new Exception("Bad_Number_of_Alignment_Holes=" + param.HoleNum.ToString());
			}
		}

		/// <summary>
		/// Requires the header code 2540000 and works in dots of 0.00001 until changeResolution
		/// runs. The partition height comes from the boot file, not the header, and the band height
		/// is padded so that it fills whole partitions.
		/// </summary>
		private void makeOVF2Params(OvfPageParam param, OblelorBootFile bcfg)
		{
			if (param.DotPitch != 2540000)
			{
				throw new Exception("Bad_DPI(" + param.DotPitch.ToString() + ")");
			}
			DotPitch = 0.00001;

			Console.WriteLine("DataConfig : Band Height = " + param.BandHeight.ToString());
			Console.WriteLine("DataConfig : Partition Height = " + param.PartHeight.ToString());
			Console.WriteLine("DataConfig : Partition Max No = " + param.PartMaxno.ToString());

			Double partSize = bcfg.PartitionSize;
			// For example, PartitionSize 5.0 gives 500000 dots. It must not come out as 0, because
			// it is a divisor below.
			PartHeight = (Int32)(partSize / DotPitch + 0.5);
			Double bandLimit = 0.0;

			// For the four OBLELOR6 types, bandLimit is the spread of BandInfo, and because min
			// and max start at 0 the range always includes 0; for example, {0.5, -0.2, 1.0} gives
			// 1.0 - (-0.2) = 1.2. Other machines use the largest HeadGap, or 0 if none is larger.
			if(bcfg.MachineType == MachineType.OBLELOR6O ||
			   bcfg.MachineType == MachineType.OBLELOR6N ||
			   bcfg.MachineType == MachineType.OBLELOR6R ||
			   bcfg.MachineType == MachineType.OBLELOR6Z )
			{
				Double bandMin = 0.0;
				Double bandMax = 0.0;
				for (Int32 i = 0; i < bcfg.BandCount; i++)
				{
					bandMin = (bcfg.BandInfo[i] <= bandMin) ? bcfg.BandInfo[i] : bandMin;
					bandMax = (bcfg.BandInfo[i] >= bandMax) ? bcfg.BandInfo[i] : bandMax;
				}
				bandLimit = bandMax - bandMin;
			}
			else
			{
				for (Int32 i = 0; i < bcfg.HeadCount; i++)
				{
					if (bandLimit < bcfg.HeadGap[i])
					{
						bandLimit = bcfg.HeadGap[i];
					}
				}
			}

			Int32 edge = (Int32)(bandLimit / DotPitch + 0.5);
			Int32 space = (Int32)(bcfg.BandSpace / DotPitch + 0.5);

			// Worked example: header band height 1000000, edge 120000 and space 10000 give
			// 1140000. Rounding up to whole partitions of 500000 gives (1140000 + 499999) / 500000
			// = 3 partitions, which is 1500000. BandHeight is then 1500000 - 20000 = 1480000, and
			// PartMaxNo is 2.
			Int32 height = param.BandHeight + edge + space * 2;
			height = ((height + PartHeight - 1) / PartHeight) * PartHeight;
			BandHeight = ((height / PartHeight) * PartHeight) - space * 2;

			PartMaxNo = (height / PartHeight) - 1;
			// Multiplying by 100000 is the same as dividing by the 0.00001 DotPitch, so 0.5 gives
			// 50000 dots. A value of zero or less falls back to the header band width.
			if (bcfg.EdacBandWidth > 0.0)
			{
				EdacBandWidth = (Int32)(bcfg.EdacBandWidth * 100000.0);
			}
			else
			{
				EdacBandWidth = param.BandWidth;
			}
			BandWidth = param.BandWidth;
			BandPitch = param.BandPitch;

			if (param.BandPitch == 0)
			{
				throw new Exception("Bad_Band_Pitch(" + param.BandPitch + ")");
			}

			BoardFace = param.BoardFace;
			// Unlike space above, which is in dots, SpaceX takes the boot BandSpace cut to a whole
			// number.
			SpaceX = (Int32)(bcfg.BandSpace);

			Double halfSpace = bcfg.BandSpace;

            OblelorPlotCfgFile fcfg = new OblelorPlotCfgFile();

            if (bcfg.MachineType == MachineType.OBLELOR6O)
                fcfg = new OblelorPlotCfgFileFace();

            fcfg.SetBootcfg(bcfg);
			fcfg.Read(PlotCfgName);
			PlotDirection.Value = fcfg.PlotDirection.Value;

			BoardSizeD boardSize = new BoardSizeD();
			boardSize.CopyFrom(fcfg.BoardSize);

			if (boardSize.Width <= 0.0 || boardSize.Height <= 0.0)
			    throw new Exception("Bad_Board_Size");
            // The board stays centred on the table except for LeftMiddle. An unknown WorkPosition
            // does not throw on this path, and PlotOrigin then stays at WorkOrigin.
            BoardOrigin.X = bcfg.TableCenter.X - boardSize.Width / 2.0;
			BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;

			// Adds the band space on each side back. With the example above, 1480000 * 0.00001 +
			// 0.1 * 2 = 15.0, which matches the padded 1500000 dots.
			PlotSize.X = (BandHeight * DotPitch) + halfSpace * 2.0;
			PlotSize.Y = bcfg.MaxPlotSize.Y;

			PlotOrigin.CopyFrom(bcfg.WorkOrigin);

			if (bcfg.WorkPosition == "RightCenter" ||
				bcfg.WorkPosition == "RightMiddle")
			{
				PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
				PlotOrigin.Y = (bcfg.A1Origin.Y + bcfg.A2Origin.Y) / 2.0 - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
			}
			else if (bcfg.WorkPosition == "LeftDown")
			{
				PlotOrigin.CopyFrom(bcfg.WorkOrigin);
			}
			else if (bcfg.WorkPosition == "CenterMiddle")
			{
				PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
				PlotOrigin.Y = bcfg.TableCenter.Y - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
			}
			else if (bcfg.WorkPosition == "LeftMiddle")
			{
				BoardOrigin.X = bcfg.WorkOrigin.X;
				BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;
				PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
				PlotOrigin.Y = bcfg.TableCenter.Y - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
			}
		}

		/// <summary>
		/// Chooses which band rows are plotted and in what order. Bands BandMin to BandMax - 1 mark
		/// row j % HeadPitch. Rows are then visited forward or in spiral order, and each marked row
		/// becomes the next pass, which sets BandNo, StartX, EndX and StartY at that pass number.
		/// </summary>
		private void makePlotOrder(OvfPageParam param)
		{
			OblelorBootFile bcfg = BootCfg;
			Int32 headPitch = bcfg.HeadPitch;
			Boolean[] dummy = new Boolean[headPitch];
			// On OBLELOR6O, PlotCount becomes the boot file's plot count, so the arrays hold at
			// least that many entries.
			Int32 size = (bcfg.MachineType == MachineType.OBLELOR6O) ? Math.Max(headPitch, bcfg.PlotCount) : headPitch;
			// Accepts 1 to 32 heads; a head pitch of 0 would break the modulo below, so it is
			// rejected too.
			if (bcfg.HeadCount < 1 || 32 < bcfg.HeadCount)
				throw new Exception("Bad_Number_of_Head=" + bcfg.HeadCount.ToString());
			if (bcfg.HeadPitch == 0)
				throw new Exception("Bad_Head_Pitch(%d)_with_Multi_Head" + bcfg.HeadPitch.ToString());

			StartX = new Int32[size];
			InitValue.Set(StartX);
			EndX = new Int32[size];
			InitValue.Set(EndX);
			StartY = new Int32[size];
			InitValue.Set(StartY);

			BandNo = new Int32[bcfg.HeadCount, size];

			BandMin = 0;
			// The band after the one holding Ymax, capped at the total band count. Example: Ymax
			// 950, pitch 100, 2 heads and head pitch 4 give 950 / 100 + 1 = 10, capped to 8.
			BandMax = (param.Ymax / param.BandPitch) + 1;
			if (bcfg.HeadCount * bcfg.HeadPitch < BandMax)
			{
				BandMax = bcfg.HeadCount * bcfg.HeadPitch;
			}

			// clear all array
			for (Int32 j = 0; j < headPitch; j++)
			{
				dummy[j] = false;
			}

			// In the example above, all 8 bands mark rows 0 to 3. With Ymax 150, only bands 0 and
			// 1 exist, marking rows 0 and 1, so rows 2 and 3 get no pass.
			for (Int32 j = BandMin; j < BandMax; j++)
			{
				dummy[(j % bcfg.HeadPitch)] = true;
			}

			for (Int32 j = 0; j < headPitch; j++)
			{
				StartX[j] = EndX[j] = StartY[j] = 0;
			}

			{
				Int32 k;
				for (k = 0; k < bcfg.HeadCount; k++)
				{
					for (Int32 j = 0; j < size; j++)
					{
						BandNo[k, j] = -1;
					}
				}
			}
			PlotCount = 0;

			String str = PlotDirection.Value.ToString().ToLower();
			// OppositeStartX true gives 0 and false gives 1. The value picks which spiral steps
			// take the far end and which alternating passes run backward.
			Int32 orgPos = bcfg.OppositeStartX ? 0 : 1;
			for (Int32 n = 0; n < bcfg.HeadPitch; n++)
			{
				Int32 yPos;
				// forward/backward/spiral
				if (str == "spiral")
				{
					// Spiral order alternates from both ends. With head pitch 4 the positions come
					// out as 0, 3, 1, 2 for orgPos 1 and 3, 0, 2, 1 for orgPos 0.
					if (n % 2 == orgPos)
						yPos = bcfg.HeadPitch - 1 - n / 2;
					else
						yPos = n / 2;
				}
				else
				{
					yPos = n;
				}
				// An unmarked row uses no pass number, so the passes stay packed from 0.
				if (!dummy[yPos])
				    continue;
				for (Int32 id = 0; id < bcfg.HeadCount; id++)
				{
				    // With head pitch 4 and row 3, head 0 gets band 3 and head 1 gets band 7.
				    BandNo[id, PlotCount] = id * bcfg.HeadPitch + yPos;
				}
				// forward or backword ?
				if (str == "forward")
				{
					StartX[PlotCount] = 0;
					EndX[PlotCount] = BandHeight - 1;
				}
				else if (str == "backward")
				{
					StartX[PlotCount] = BandHeight - 1;
					EndX[PlotCount] = 0;
				}
				else
				{
					if (PlotCount % 2 == orgPos)
					{
						StartX[PlotCount] = BandHeight - 1;
						EndX[PlotCount] = 0;
					}
					else
					{
						StartX[PlotCount] = 0;
						EndX[PlotCount] = BandHeight - 1;
					}
				}
				// Row times pitch; on 6N, 6R and 6Z this is also scaled by BandNumOfScan, so row
				// 2, pitch 100 and BandNumOfScan 2 give 400.
				StartY[PlotCount] = yPos * BandPitch;

				if (BootCfg.MachineType == MachineType.OBLELOR6N || BootCfg.MachineType == MachineType.OBLELOR6R || BootCfg.MachineType == MachineType.OBLELOR6Z)
					StartY[PlotCount] *= BootCfg.BandNumOfScan;
				PlotCount++;
			}  // for (n < headPitch)

			// On 6N, 6R and 6Z, PlotCount is replaced by HeadPitch / BandNumOfScan using integer
			// division (8 / 2 = 4); on 6O it becomes the boot file's plot count.
			if (BootCfg.MachineType == MachineType.OBLELOR6N || BootCfg.MachineType == MachineType.OBLELOR6R || BootCfg.MachineType == MachineType.OBLELOR6Z)
				PlotCount = BootCfg.HeadPitch / BootCfg.BandNumOfScan;

			if (BootCfg.MachineType == MachineType.OBLELOR6O)
			{
				PlotCount = BootCfg.PlotCount;
			}

		}

		/// <summary>
		/// Acts only when DotPitch is exactly 0.00001, that is, on OVF2/OVL values. Each dot count
		/// is multiplied by 0.00001 / Resolution and rounded, so Resolution 0.001 turns BandHeight
		/// 1480000 into 14800. Only the first HeadPitch pass entries are rescaled, and SpaceX and
		/// PartMaxNo are left unchanged. The method always returns true.
		/// </summary>
		private Boolean changeResolution()
        {
			// original data is 10um
			if (DotPitch != 0.00001)
			{
				return true;
			}
			Double src = 0.00001;
			Int32 headPitch = BootCfg.HeadPitch;
			DotPitch = Resolution;				
			EdacBandWidth = (Int32)(EdacBandWidth * src / DotPitch + 0.5);
			BandWidth = (Int32)(BandWidth * src / DotPitch + 0.5);
			BandHeight = (Int32)(BandHeight * src / DotPitch + 0.5);
			BandPitch = (Int32)(BandPitch * src / DotPitch + 0.5);
			PartHeight = (Int32)(PartHeight * src / DotPitch + 0.5);
			for (Int32 n = 0; n < headPitch; n++)
			{
				StartX[n] = (Int32)(StartX[n] * src / DotPitch + 0.5);
				EndX[n] = (Int32)(EndX[n] * src / DotPitch + 0.5);
				StartY[n] = (Int32)(StartY[n] * src / DotPitch + 0.5);
			}
			return true;
		}
		/// <summary>
		/// Resets the values, reads the boot file once, then the lines, whose indices its sizes bound.
		/// </summary>
		public override void Load(string path)
		{
			initialize();
			// Runs after initialize so that StartX, EndX and StartY get the boot file's sizes;
			// BandNo keeps the maximum size that initialize gave it.
			UpdateBootCfgInfo();
			base.Load(path, DefaultDelimiters);
		}

		/// <summary>
		/// Takes one line's tokens, with arg[0] as the name and the rest as values; unknown names
		/// are ignored. A head index must be below HeadCount and a pass index below HeadCount *
		/// HeadPitch. An index past an array's real length also throws, and is reported like any
		/// other bad line.
		/// </summary>
		protected override void setParameter(List<string> arg)
		{
			Int32 index, head;
			Int32 maxHead = OblelorBootFile.MAX_NUM_HEAD;
			Int32 maxPlot = OblelorBootFile.MAX_NUM_BAND;

			try
			{
				// A null BootCfg throws here, outside the second try, so that error is not wrapped
				// in the DataConfig message.
				maxHead = BootCfg.HeadCount;
				maxPlot = BootCfg.HeadCount * BootCfg.HeadPitch;
			}
			catch (Exception err)
			{
				throw err;
			}
			
			try
    		{
    			if( arg[0] == "Format" )
    			{
    				Format = getString( arg, 1 );
    			}
    			else if( arg[0] == "Page" )
    			{
    				Page = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "DotPitch" )
    			{
    				DotPitch = getDouble( arg, 1 );
    			}
    			else if( arg[0] == "PlotCount" )
    			{
    				PlotCount = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "EdacBandWidth" )
    			{
    				EdacBandWidth = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "BandWidth" )
    			{
    				BandWidth = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "BandHeight" )
    			{
    				BandHeight = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "BandPitch" )
    			{
    				BandPitch = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "PartHeight" )
    			{
    				PartHeight = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "PartMaxNo" )
    			{
    				PartMaxNo = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "BandMin" )
    			{
    				BandMin = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "BandMax" )
    			{
    				BandMax = getInteger( arg, 1 );
    			}
    			else if( arg[0] == "SpaceX" )
    			{
    				SpaceX = getInteger( arg, 1 );
    			}
    			else if ( arg[0] == "StartX" )
    			{
    				index = getInteger(arg, 1);
    				if (index < 0 || maxPlot <= index)
			    		throw new Exception("Wrong DataConfig");
    				StartX[index] = getInteger(arg, 2);
    			}
    			else if( arg[0] == "EndX" )
    			{
    				index = getInteger( arg, 1 );
    				if (index < 0 || maxPlot <= index)
			    		throw new Exception("Wrong DataConfig");
    				EndX[index] = getInteger( arg, 2);
    			}
    			else if( arg[0] == "StartY" )
    			{
                    index = getInteger(arg, 1);
                    if (index < 0 || maxPlot <= index)
			    		throw new Exception("Wrong DataConfig");
    				StartY[index] = getInteger( arg, 2 );
    			}
    			else if( arg[0] == "BandNo" )
    			{
                    head = getInteger(arg, 1);
                    index = getInteger(arg, 2);
                    if (head < 0 || maxHead <= head || 
						index < 0 || maxPlot <= index)
			    		throw new Exception("Wrong DataConfig");
    				BandNo[head,index] = getInteger(arg, 3);
    			}
    			else if( arg[0] == "BoardFace" )
    			{
					// Only the words top and bottom are accepted, and they map to 1 and 2.
					if (arg[1] == "top")
						BoardFace = 1;
					else if (arg[1] == "bottom")
						BoardFace = 2;
					else
						throw new Exception("Wrong DataConfig");
    			}
    			else if( arg[0] == "BoardOrigin" )
    			{
    				BoardOrigin.X = getDouble( arg, 1 );
    				BoardOrigin.Y = getDouble( arg, 2 );
    			}
    			else if( arg[0] == "PlotOrigin" )
    			{
    				PlotOrigin.X = getDouble( arg, 1 );
    				PlotOrigin.Y = getDouble( arg, 2 );
    			}
    			else if( arg[0] == "PlotSize" )
    			{
    				PlotSize.X = getDouble( arg, 1 );
    				PlotSize.Y = getDouble( arg, 2 );
    			}
            }
    		catch
    		{
                // Rebuilds the line as "Name = v1 v2" for the message; the underlying exception is
                // not attached.
                String str = arg[0] + " =";
                for(index = 1; index < arg.Count; index++)
					str += " " + arg[index];
                throw new Exception("Wrong DataConfig Parameter("+ str + ")");
    		}
		}

		/// <summary>
		/// Takes NumHead, as ToString does, and leaves out the boot lines, when no boot file is held.
		/// </summary>
		protected override void storeParameters(StreamWriter writer)
		{
			Int32 i, dot;
			Int32 numHead = NumHead;
			
			// When a boot file is held, its head count replaces NumHead for the BandNo lines.
			if (BootCfg != null)
			{
				numHead = BootCfg.HeadCount;
			}

			try
			{
				writer.WriteLine("Format = " + Format);
				writer.WriteLine("Page = {0}", Page);
				// Written with six decimals here, while ToString uses eight; 0.00001 becomes
				// "0.000010".
				writer.WriteLine("DotPitch = {0:f6}", DotPitch);
				writer.WriteLine("PlotCount = {0}", PlotCount);
				if (BootCfg != null && BootCfg.EdacType == EdacType.BOTH)
				{
					writer.WriteLine("EdacBandWidth = {0}", EdacBandWidth);
				}
				writer.WriteLine("BandWidth = {0}", BandWidth);
				writer.WriteLine("BandHeight = {0}", BandHeight);
				writer.WriteLine("BandPitch = {0}", BandPitch);
				writer.WriteLine("PartHeight = {0}", PartHeight);
				writer.WriteLine("PartMaxNo = {0}", PartMaxNo);
				writer.WriteLine("BandMin = {0}", BandMin);
				writer.WriteLine("BandMax = {0}", BandMax);
				writer.WriteLine("SpaceX = {0}", SpaceX);
				for(i = 0; i < PlotCount; i++)
				{
					writer.WriteLine("StartX = {0}, {1}", i, StartX[i]);
					writer.WriteLine("EndX = {0}, {1}", i, EndX[i]);
					writer.WriteLine("StartY = {0}, {1}", i, StartY[i]);
				}
				for(i = 0; i < numHead; i++)
				{
					for(dot = 0; dot < PlotCount; dot++)
					{
						writer.WriteLine("BandNo = {0}, {1}, {2}", i, dot, BandNo[i, dot]);
					}
				}
				// Unlike ToString, this layout does not write PlotOrigin or PlotSize.
				writer.WriteLine("BoardFace = {0}", BoardFaceToString(BoardFace));
				writer.WriteLine("BoardOrigin = {0}", BoardOrigin.ToString());
				// Lines starting with "#" record the boot settings the plot order was built from,
				// when a boot file is held.
				if (BootCfg != null)
				{
					writer.WriteLine("#HeadCount = {0}", BootCfg.HeadCount.ToString());
					writer.WriteLine("#HeadPitch = {0}", BootCfg.HeadPitch.ToString());
					writer.WriteLine("#OppositeStartX = {0}", BootCfg.OppositeStartX);
					writer.WriteLine("#PlotPosOffset = {0}", BootCfg.PlotPosOffset.ToString());
				}
			}
			catch(Exception err)
			{
				throw err;
			}
		}

		/// <summary>
		/// Returns the first PlotOrigin line that fits. A line with three tokens (name, x, y) is
		/// accepted for any face; a tagged line needs face 0 with "top" or face 1 with "bottom".
		/// The point found is also copied into PlotOrigin. If nothing matches, a new OblelorPointD
		/// is returned and PlotOrigin is left unchanged.
		/// </summary>
		public OblelorPointD GetPlotOrigin(String fname, Int32 face)
		{
			OblelorPointD ret = new OblelorPointD();
			using(StreamReader reader = new StreamReader(fname))
			{
				String line;
				while((line = reader.ReadLine()) != null)
				{
					try
					{
						var tok = OblelorStringToken.StrToken(line);						
						// Blank lines and lines with a single token are skipped.
						if (tok == null || tok.Count <= 1) continue;

						Int32 tokNum = tok.Count;
						if (CompareString.Lower(tok[0], "PlotOrigin"))
						{
							if(tokNum == 3)
							{
								Double x = OblelorParameterParser.GetDouble(tok, 1);
								Double y = OblelorParameterParser.GetDouble(tok, 2);
								ret.SetXY(x, y);
								PlotOrigin.CopyFrom(ret);
								return ret;
							}
							if(tokNum >= 4)
							{
								if((face == 0 && tok[1] == "top") || 
									(face == 1 && tok[1] == "bottom"))
								{
									Double x = OblelorParameterParser.GetDouble(tok, 2);
									Double y = OblelorParameterParser.GetDouble(tok, 3);
									ret.SetXY(x, y);
									PlotOrigin.CopyFrom(ret);
									return ret;
								}
							}
						}
					}
					catch(Exception)
					{
                        throw new Oblelor.McLibs.FileNotFoundException(fname + Oblelor.McLibs.Alarm.DIM.BOOT_CONFIG_FILE_IS_ABNORMAL);
					}
				}
			}
			return ret;
		}

		// ovl, ovf max 파일 전부를 읽어서 ovf data 업데이트
		public void LoadFromData(String[] fileName, Int32 fileNum, Int32 surface, BoardSizeD boardSize)
		{
			OvfFileReader ovf = null;
			OvfFileReader tmp = null;

			UpdateBootCfgInfo();
			OvfPageParam param;
			Int32 side = surface;

			if (fileNum <= 0)
			{
				throw new InvalidValueException("Bad file of number=" + fileNum.ToString());
			}

			String startFile = fileName[0];

			if (OvfFormatCheck.IsOvf2Format(fileName[0]))
			{
				Format = "OVF2";
				startFile = fileName[0];
			}
			else if (OvfFormatCheck.IsOvlFormat(fileName[0]))
			{
				Format = "OVL";
				OvlFileInfoList ovlInfoList = new OvlFileInfoList();
				try
				{
					ovlInfoList.Load(fileName[0]);
					startFile = ovlInfoList.StartFullName;
				}
				catch (Exception err)
				{
					throw err;
				}
			}
			else if (OvfFormatCheck.IsOvfFormat(fileName[0]))
			{
				Format = "OVF";
				startFile = fileName[0];
			}
			else
			{
				throw new Exception("Ovf, Ovf2 or Ovl format error");
			}

			try
			{
				// get start parameter
				ovf = new OvfFileReader();
				ovf.Open(startFile, side);
				ovf.Close();
				param = ovf.Param;

				// compare
				for(Int32 i = 1; i < fileNum; i++)
				{
					tmp = new OvfFileReader();
					tmp.Open(fileName[i], side);
					tmp.Close();
					checkParams(param, tmp.Param);
					tmp = null;
				}
			}
			catch (Exception err)
			{
				throw err;
			}
			finally
			{
				if (ovf != null)
				{
					ovf.Close();
				}
				if(tmp != null)
				{
					tmp.Close();
				}
			}
			try
			{
				// BootCfg is cleared afterwards on both paths, as in the three-argument overload.
				makeOVFParams(param, boardSize);
				this.BootCfg = null;
			}
			catch (Exception err)
			{
				this.BootCfg = null;
				throw err;
			}
		}

	    /// <summary>
	    /// Same steps as makeOVFParams(param), except that the board size is the caller's and
	    /// PlotDirection is not read from a plot config file.
	    /// </summary>
	    private void makeOVFParams(OvfPageParam param, BoardSizeD size)
        {
            OblelorBootFile bcfg = BootCfg;
			Resolution = bcfg.Resolution;
			if (Format == "OVF")
            {
                if (param.DotPitch == 12700)
                    DotPitch = 0.002;
                else if (param.DotPitch == 25400)
                    DotPitch = 0.001;
                else if (param.DotPitch == 50800)
                    DotPitch = 0.0005;
                else
                {
					throw new Exception("Bad_DPI=" + param.DotPitch.ToString());
				}
            }
            else if (Format == "OVF2")
            {
                try
                {
					makeOVF2Params(param, bcfg, size);
				}
                catch (Exception err)
                {
                    throw new Exception(err.Message);
                }
                return;
            }
            else if (Format == "OVL")
            {
                try
                {
					makeOVF2Params(param, bcfg, size);
				}
                catch (Exception err)
                {
                    throw new Exception(err.Message);
                }
                return;
            }
            else
            {
                throw new Exception("Ovf, Ovf2 or Ovl format error");
            }
            // As in the other overload, band space is removed from both sides of the header band
            // height, for example 1000 - 2 * 20 giving 960.
            BandHeight = (Int32)(param.BandHeight - param.BandSpace * 2.0 + 0.5);
            BandWidth = param.BandWidth;
            BandPitch = param.BandPitch;
            PartHeight = param.PartHeight;
            PartMaxNo = param.PartMaxno;

		    if (param.BandPitch == 0)
				throw new Exception("Bad_Band_Pitch=" + param.BandPitch.ToString());

            SpaceX = (Int32)(param.BandSpace * DotPitch + 0.5);
            BoardFace = param.BoardFace;

		    BoardSizeD boardSize = new BoardSizeD();
            boardSize.CopyFrom(size);

            // The caller's size must have a positive width and height, or the load stops before
            // any origin is set.
            if (boardSize.Width <= 0.0 || boardSize.Height <= 0.0)
                throw new Exception("Bad_Board_Size");

            BoardOrigin.X = bcfg.TableCenter.X - boardSize.Width / 2.0;
            BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;

		    if (bcfg.WorkPosition == "RightCenter" || bcfg.WorkPosition == "RightMiddle")
            {
                BoardOrigin.X = bcfg.WorkOrigin.X - boardSize.Width;
                BoardOrigin.Y = bcfg.WorkOrigin.Y - boardSize.Height / 2.0;
            }
            else if (bcfg.WorkPosition == "LeftDown")
            {
                BoardOrigin.CopyFrom(bcfg.WorkOrigin);
            }
            else if (bcfg.WorkPosition == "CenterMiddle")
            {
                BoardOrigin.X = bcfg.TableCenter.X - boardSize.Width / 2.0;
                BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;
                BoardOrigin.Y += param.BposM[1] / 10000.0;  // Motor_YG_pos
            }
            else if (bcfg.WorkPosition == "LeftMiddle")
            {
                BoardOrigin.X = bcfg.WorkOrigin.X;
                BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;
            }
            else
            {
                throw new Exception("Work_Position_is_Undefined");
            }

            // Uses the header band height before the band spaces are removed, as in the
            // plot-config path.
            PlotSize.X = param.BandHeight * DotPitch;
            PlotSize.Y = bcfg.MaxPlotSize.Y;

		    PlotOrigin.CopyFrom(bcfg.WorkOrigin);

            if (bcfg.WorkPosition == "RightCenter" || bcfg.WorkPosition == "RightMiddle")
            {
                PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
                PlotOrigin.Y = (bcfg.A1Origin.Y + bcfg.A2Origin.Y) / 2.0 - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
            }
            else if (bcfg.WorkPosition == "LeftDown")
            {
                PlotOrigin.CopyFrom(bcfg.WorkOrigin);
            }
            else if (bcfg.WorkPosition == "CenterMiddle")
            {
                PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;
                PlotOrigin.Y = bcfg.TableCenter.Y - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
            }
            else if (bcfg.WorkPosition == "LeftMiddle")
            {
                PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
                PlotOrigin.Y = bcfg.TableCenter.Y - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
            }

		    if (param.HoleNum != 0 &&
				param.HoleNum != 3 &&
                param.HoleNum != 4)
            {
                throw new Exception("Bad_Number_of_Alignment_Holes=" + param.HoleNum.ToString());
            }
        }

		/// <summary>
		/// Same calculation as makeOVF2Params(param, bcfg), with the caller's board size in place
		/// of the plot config file's; PlotDirection is not touched.
		/// </summary>
		private void makeOVF2Params(OvfPageParam param, OblelorBootFile bcfg, BoardSizeD size)
		{
			if (param.DotPitch != 2540000)
			{
				throw new Exception("Bad_DPI(" + param.DotPitch.ToString() + ")");
			}
			DotPitch = 0.00001;

			Console.WriteLine("DataConfig : Band Height = " + param.BandHeight.ToString());
			Console.WriteLine("DataConfig : Partition Height = " + param.PartHeight.ToString());
			Console.WriteLine("DataConfig : Partition Max No = " + param.PartMaxno.ToString());

			Double partSize = bcfg.PartitionSize;
			PartHeight = (Int32)(partSize / DotPitch + 0.5);
            
			Double bandLimit = 0.0;

			if(bcfg.MachineType == MachineType.OBLELOR6O ||
			   bcfg.MachineType == MachineType.OBLELOR6N ||
			   bcfg.MachineType == MachineType.OBLELOR6R ||
			   bcfg.MachineType == MachineType.OBLELOR6Z )
			{
                // max min 의 차이가 bandLimit
				Double bandMin = 0.0;
				Double bandMax = 0.0;
				for (Int32 i = 0; i < bcfg.BandCount; i++)
				{
					bandMin = (bcfg.BandInfo[i] <= bandMin) ? bcfg.BandInfo[i] : bandMin;
					bandMax = (bcfg.BandInfo[i] >= bandMax) ? bcfg.BandInfo[i] : bandMax;
				}
				bandLimit = bandMax - bandMin;
			}
			else
			{
				for (Int32 i = 0; i < bcfg.HeadCount; i++)
				{
					if (bandLimit < bcfg.HeadGap[i])
					{
						bandLimit = bcfg.HeadGap[i];
					}
				}
			}

            // The edge and space are converted to 0.00001 dots; for example, bandLimit 1.2 gives
            // 120000 and BandSpace 0.1 gives 10000.
            Int32 edge = (Int32)(bandLimit / DotPitch + 0.5);
            Int32 space = (Int32)(bcfg.BandSpace / DotPitch + 0.5);

            Int32 height = param.BandHeight + edge + space * 2;
		    // Rounds up to a whole number of partitions, so PartHeight must be nonzero; for
		    // example, 1140000 with partitions of 500000 becomes 1500000.
		    height = ((height + PartHeight - 1) / PartHeight) * PartHeight;
            BandHeight = ((height / PartHeight) * PartHeight) - space * 2;

            PartMaxNo = (height / PartHeight) - 1;
		    if (bcfg.EdacBandWidth > 0.0)
            {
                // Multiplying by 100000 is the same as dividing by the 0.00001 DotPitch; a value
                // of zero or less uses the header band width instead.
                EdacBandWidth = (Int32)(bcfg.EdacBandWidth * 100000.0);
            }
            else
            {
                EdacBandWidth = param.BandWidth;
            }
            BandWidth = param.BandWidth;
            BandPitch = param.BandPitch;

            if (param.BandPitch == 0)
            {
                throw new Exception("Bad_Band_Pitch(" + param.BandPitch + ")");
            }

            BoardFace = param.BoardFace;
            SpaceX = (Int32)(bcfg.BandSpace);

		    Double halfSpace = bcfg.BandSpace;

		    BoardSizeD boardSize = new BoardSizeD();
            boardSize.CopyFrom(size);

            if (boardSize.Width <= 0.0 || boardSize.Height <= 0.0)
                throw new Exception("Bad_Board_Size");

            BoardOrigin.X = bcfg.TableCenter.X - boardSize.Width / 2.0;
            BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;

            // Adds the band space back on each side, so the width matches the padded partition
            // height in 0.00001 dots.
            PlotSize.X = (BandHeight * DotPitch) + halfSpace * 2.0;
            PlotSize.Y = bcfg.MaxPlotSize.Y;

            PlotOrigin.CopyFrom(bcfg.WorkOrigin);

            if (bcfg.WorkPosition == "RightCenter" ||
				bcfg.WorkPosition == "RightMiddle")
            {
                PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
                PlotOrigin.Y = (bcfg.A1Origin.Y + bcfg.A2Origin.Y) / 2.0 - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
            }
            else if (bcfg.WorkPosition == "LeftDown")
            {
                PlotOrigin.CopyFrom(bcfg.WorkOrigin);
            }
            else if (bcfg.WorkPosition == "CenterMiddle")
            {
                PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
                PlotOrigin.Y = bcfg.TableCenter.Y - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
            }
            else if (bcfg.WorkPosition == "LeftMiddle")
            {
                // LeftMiddle is the only case that moves the board from the table centre, placing
                // its left edge at WorkOrigin.X before PlotOrigin is derived from it.
                BoardOrigin.X = bcfg.WorkOrigin.X;
                BoardOrigin.Y = bcfg.TableCenter.Y - boardSize.Height / 2.0;
                PlotOrigin.X = BoardOrigin.X - param.BposM[0] / 10000.0;  // Motor_XR_pos
                PlotOrigin.Y = bcfg.TableCenter.Y - (BandPitch * DotPitch) * bcfg.HeadCount * bcfg.HeadPitch / 2.0 - (BandWidth - BandPitch) * DotPitch / 2;
            }
		}
	}
}
