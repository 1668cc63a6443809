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
            // Builds one "name caret value" line per plot setting, in a fixed order; each line
            // ends with the platform newline.
            StringBuilder sb = new StringBuilder(256);
            var o_cfg = (OblelorPlotCfgFile)this.cfgInfo;
            OblelorParameters tbl = o_cfg.Ptbl;

            /** for PlotConfig file **/
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.IMAGE_MODE), this.caret, o_cfg.ImageMode);
            sb.AppendLine();
            // Speed, pitch and on-length go through DoubleToString with 8 as the second argument,
            // so they print the same way on every display.
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.PLOT_SPEED), this.caret, DataToString.DoubleToString(o_cfg.PlotSpeed, 8));
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.PLOT_PITCH), this.caret, DataToString.DoubleToString(o_cfg.PlotPitch, 8));
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.LENGTH_ON), this.caret, DataToString.DoubleToString(o_cfg.OnLength, 8));
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.PLOT_DIRECTION), this.caret, o_cfg.PlotDirection.ToString());
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.DATA_TRANSFORM), this.caret, o_cfg.DataTransform.ToOnOff());
            sb.AppendLine();
            // BoardSize is printed with its own ToString(4) overload, not with DoubleToString.
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.BOARD_SIZE), this.caret, o_cfg.BoardSize.ToString(4));
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.TRANSFORM_MODE), this.caret, o_cfg.TransformMode);
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.HIGH_PLOT), this.caret, o_cfg.HighPlot);
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.TARGET_POWER), this.caret, o_cfg.TargetPower);
            sb.AppendLine();
            // StockEnable is a plain bool, so the on/off text is picked here rather than through
            // ToOnOff.
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.STOCK_ENABLE), this.caret, o_cfg.StockEnable ? "on" : "off");
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.STOCK_DIVISION), this.caret, o_cfg.StockDivision);
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.STOCK_REPEAT), this.caret, o_cfg.StockRepeatCount);
            sb.AppendLine();
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.STOCK_LENGTH), this.caret, o_cfg.StockBlockLength);
            sb.AppendLine();

            // VecPlotPitch uses a fixed eight-decimal format string, so trailing zeros are kept,
            // e.g. 0.5 prints as 0.50000000.
            sb.AppendFormat("{0} {1} {2}", tbl.GetID2Param((int)OblelorPlotCfgFile.ID.VEC_PLOT_PITCH), this.caret, o_cfg.VecPlotPitch.ToString("0.00000000"));
            sb.AppendLine();

            string ret = sb.ToString();
            // クリア
            sb = null;

            return ret;
        }
    }
}
