/*
 * Renders a plot configuration as text, one line per parameter, each written as the parameter's
 * name, the base class's caret and the value. ParamToString reads the config that the constructor
 * passed to the base class and looks up each name in that config's Ptbl by ID. It writes the
 * fifteen parameters in an order fixed in the method, not in the table's order. PlotSpeed,
 * PlotPitch, OnLength and VecPlotPitch go through DoubleToString with 8 digits. The other values
 * use their own ToString forms or AppendFormat's default formatting.
 */
using System.Text;
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// Plot configファイル用
    /// </summary>
    public class OblelorPlotCfgToString : OblelorRecipeCfgToString
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cfg">変換元のOrcPlotCfgFile</param>
        public OblelorPlotCfgToString(OblelorPlotCfgFile cfg)
            : base(cfg)
        { }

        /// <summary>
        /// 全パラメータを結合する
        /// </summary>
        /// <returns>全Parameterの結合結果</returns>
        public override string ParamToString()
        {
            StringBuilder sb = new StringBuilder(256);
            // The cast holds because the constructor only accepts an OblelorPlotCfgFile. Any other
            // type in cfgInfo would throw InvalidCastException here.
            var o_cfg = (OblelorPlotCfgFile)this.cfgInfo;
            // Labels come from the config's own parameter table, so a name changed there changes
            // the text written here too.
            OblelorParameters tbl = o_cfg.Ptbl;

            /** for PlotConfig file **/
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.ImageMode), this.caret, o_cfg.ImageMode);
            sb.AppendLine();
            // Speed, pitch and on-length are passed 8 to DoubleToString. ImageMode, TransformMode,
            // HighPlot, TargetPower and the stock counts at the lines below are formatted by
            // AppendFormat with no precision given.
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.PlotSpeed), this.caret, DataToString.DoubleToString(o_cfg.PlotSpeed, 8));
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.PlotPitch), this.caret, DataToString.DoubleToString(o_cfg.PlotPitch, 8));
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.OnLength), this.caret, DataToString.DoubleToString(o_cfg.OnLength, 8));
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.PlotDirection), this.caret, o_cfg.PlotDirection.ToString());
            sb.AppendLine();
            // DataTransform is converted with ToOnOff. The StockEnable flag below is turned into
            // "on" or "off" inline instead.
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.DataTransform), this.caret, o_cfg.DataTransform.ToOnOff());
            sb.AppendLine();
            // BoardSize formats itself with the argument 4.
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.BoardSize), this.caret, o_cfg.BoardSize.ToString(4));
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.TransformMode), this.caret, o_cfg.TransformMode);
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.HighPlot), this.caret, o_cfg.HighPlot);
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.TargetPower), this.caret, o_cfg.TargetPower);
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.StockEnable), this.caret, o_cfg.StockEnable ? "on" : "off");
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.StockDivision), this.caret, o_cfg.StockDivision);
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.StockRepeatCount), this.caret, o_cfg.StockRepeatCount);
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.StockBlockLength), this.caret, o_cfg.StockBlockLength);
            sb.AppendLine();

            // VecPlotPitch goes through DoubleToString with 8 like the pitch above, so trailing
            // zeros are kept and the decimal mark is a point, e.g. 0.5 prints as 0.50000000.
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.VecPlotPitch), this.caret, DataToString.DoubleToString(o_cfg.VecPlotPitch, 8));
            sb.AppendLine();

            // Every parameter line, including the last, ends with AppendLine, so the returned text
            // has fifteen lines and ends with a newline.
            string ret = sb.ToString();
            // クリア
            sb = null;

            return ret;
        }
    }
}
