/*
 * Renders a position configuration as labelled lines for display or listing, with head numbers
 * shifted by the HeadStartNo environment setting. The constructor reads that setting once and
 * falls back to 0 on any failure. ParamToString walks the config's parameter table by index, skips
 * the type entry, and writes every backward and head offset in the arrays. It also writes each
 * band present, tagged [B...], and the first two Y plot offsets.
 */
using System.Text;
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// Position configファイル用
    /// </summary>
    public class OblelorPositionCfgToString : OblelorRecipeCfgToString
    {
        /// <summary>
        /// Added to each zero-based head and band index to form the printed label.
        /// </summary>
        private int headStartNo = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cfg">変換元のOrcPositionCfgFile</param>
        public OblelorPositionCfgToString(OblelorPositionCfgFile cfg)
			: base(cfg)
		{
            // If the environment parameters cannot be created or read, labels start from 0.
            try {
                Oblelor.McLibs.OblelorEnvParamEDi edi = new OblelorEnvParamEDi();
                edi.Read();
                this.headStartNo = ((OblelorEnvParamCommon)edi).HeadStartNo;
            } catch {
                this.headStartNo = 0;
            }
        }

		/// <summary>
		/// 全パラメータを結合する
		/// </summary>
		/// <returns>全Parameterの結合結果</returns>
		public override string ParamToString( )
		{
			StringBuilder sb = new StringBuilder( 256 );
            var o_cfg = (OblelorPositionCfgFile)this.cfgInfo;
            OblelorParameters tbl = o_cfg.Ptbl;

			//並びに依存あり
			for (int i = 0; i < tbl.Count; i++) {
				switch (tbl [ i ].ID) {
				case (int) OblelorPositionCfgFile.ID.CFGTYPE:
					break;
				case (int) OblelorPositionCfgFile.ID.BW_OFFSET:
					for (int j = 0; j < o_cfg.BwOffs.Length; j++) {
						// All entries in the array are written, regardless of SetNumHead. For
						// example, with headStartNo 1, head index 0 is labelled [H1].
						sb.AppendFormat("{0} [H{1}] {2} {3:f8}", tbl [ i ].Param, j + this.headStartNo, this.caret, o_cfg.BwOffs [ j ]);
						sb.AppendLine();
					}
					break;
				case (int) OblelorPositionCfgFile.ID.HEAD_OFFSET:
					for (int j = 0; j < o_cfg.HeadOffs.Length; j++) {
						sb.AppendFormat("{0} [H{1}] {2} {3:f6}, {4:f6}", tbl [ i ].Param, j + this.headStartNo, this.caret, o_cfg.HeadOffs [ j ].X, o_cfg.HeadOffs [ j ].Y);
						sb.AppendLine();
					}
					break;
				case (int) OblelorPositionCfgFile.ID.BAND_OFFSET:
					for (int j = 0; j < OblelorBootFile.MAX_NUM_BAND; j++) {
						if (o_cfg.BandOffs.ContainsKey(j)) {
							OblelorPointD p = (OblelorPointD) o_cfg.BandOffs [ j ];
							// Band labels are also shifted by headStartNo, so band 0 prints as
							// [B1] when the start number is 1.
							sb.AppendFormat("{0} [B{1}] {2} {3:f6}, {4:f6}", tbl [ i ].Param, j + this.headStartNo, this.caret, p.X, p.Y);
							sb.AppendLine();
						}
					}
					break;
				case (int) OblelorPositionCfgFile.ID.PLOT_OFFSETY:
                    // Exactly the first two PlotOffsY entries are written, labelled [1] and [2],
                    // so the array must hold at least two elements.
                    int size = 2;
					for (int j = 0; j < size; j++) {
						sb.AppendFormat("{0} [{1}] {2} {3:f6}", tbl [ i ].Param, j + 1, this.caret, o_cfg.PlotOffsY [ j ]);
						sb.AppendLine();
					}
					break;
				}
			}
			string ret = sb.ToString();
			// クリア
			sb = null;

			return ret;
		}
    }
}
