/*
 * Manages a recipe file that names four sub-configuration files: position, beam, plot and
 * alignment. Read loads the recipe through the base Load, and setParameter stores each name with a
 * ".cfg" extension added when missing. ReadRecipe then finds each sub-file in a sibling folder,
 * derived by replacing "Recipe" in the recipe's directory, and loads it through ReadRecipeByID. A
 * failing sub-file only appends to errMsg, and the other sub-files are still read. A boot file
 * given earlier through SetBootCfg supplies head counts, pitch, EDAC type and machine type to the
 * sub-configs. Save writes the name lines from ToString using the ".xcf" extension.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Oblelor.McLibs;
using Values = Oblelor.McLibs.Values;
using FileNotFoundException = Oblelor.McLibs.FileNotFoundException;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// レシピファイルを管理する
    /// </summary>
    public class RecipeFile : ConfigFile
    {
        /// <summary>
        /// 自分自身の名称
        /// </summary>
        protected string myName;

        /// <summary>
        /// ポジションファイル名
        /// </summary>
        protected string posName;

        /// <summary>
        /// ビームファイル名
        /// </summary>
        protected string beamName;

        /// <summary>
        /// プロットファイル名
        /// </summary>
        protected string plotName;

        /// <summary>
        /// アライナーファイル名
        /// </summary>
        protected string alignName;

        /// <summary>
        /// PositionCfgFile
        /// </summary>
        protected OblelorPositionCfgFile posCfg;

        /// <summary>
        /// BeamCfgFile
        /// </summary>
        protected OblelorBeamCfgFile beamCfg;

        /// <summary>
        /// PlotCfgFile
        /// </summary>
        protected OblelorPlotCfgFile plotCfg;

        /// <summary>
        /// AlignCfgFile
        /// </summary>
        protected OblelorAlignCfgFile alignCfg;

        /// <summary>
        /// Remains null until SetBootCfg is called. It must be set before ReadRecipe or
        /// ReadRecipeByID for the sub-configs to receive its values.
        /// </summary>
        protected OblelorBootFile bootCfg = null;


        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string errMsg = string.Empty;

        /// <summary>
        /// パラメータテーブル
        /// </summary>
        protected OblelorParameters ptbl = null;

        /// <summary>
        /// パラメータ識別子
        /// </summary>
        public enum ID
        {
            PosCfg = 0,
            BeamCfg,
            PlotCfg,
            PlotCfgFace,
            AlignCfg
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RecipeFile()
            : base()
        {
            this.InitParam();
            this.initialize();
        }

        /// <summary>
        /// すべての値を初期状態にする
        /// </summary>
        protected override void initialize()
        {
            this.myName = string.Empty;
            // A recipe that omits a line keeps "none". ReadRecipe then looks for a file literally
            // named none and records a not-found message.
            this.posName = "none";
            this.beamName = "none";
            this.plotName = "none";
            this.alignName = "none";

            this.myName = string.Empty;
            errMsg = string.Empty;
        }

        /// <summary>
        /// パラメータの初期化
        /// </summary>
        private void InitParam()
        {
            this.ptbl = new OblelorParameters();
            // ToString writes the name lines in this table's index order.
            this.ptbl.Add("PositionConfig", (int)ID.PosCfg);
            this.ptbl.Add("BeamConfig", (int)ID.BeamCfg);
            this.ptbl.Add("PlotConfig", (int)ID.PlotCfg);
            this.ptbl.Add("AlignConfig", (int)ID.AlignCfg);
        }

        /// <summary>
        /// ファイルから読み込み
        /// </summary>
        /// <param name="fname">ファイル名</param>
        public void Read(string fname)
        {
            // Names from an earlier read are cleared first. myName is set only if Load completes.
            this.initialize();

            try {
                this.Load(fname, new char[] { '=', '\n', '\t', ',', ' ', ':' });
                this.myName = fname;
            } catch (Exception excp) {
                throw excp;
            }
        }

        /// <summary>
        /// タグを分析してパラメータをセットする
        /// </summary>
        /// <param name="token"></param>
        protected override void setParameter(List<string> token)
        {
            int size;
            string str;
            try {
                // A line needs at least a name and a value; shorter lines are ignored.
                if ((size = token.Count) <= 1) return;
                switch (this.ptbl.GetParam2ID(token[0])) {
                case (int)ID.PosCfg:
                    OblelorParameterParser.ParseValue(token[0], token[1], out str);
                    // For example, "PositionConfig = std" stores posName as "std.cfg".
                    this.posName = this.addExtension(str.Trim());
                    break;
                case (int)ID.BeamCfg:
                    OblelorParameterParser.ParseValue(token[0], token[1], out str);
                    this.beamName = this.addExtension(str.Trim());
                    break;
                case (int)ID.PlotCfg:
                    OblelorParameterParser.ParseValue(token[0], token[1], out str);
                    this.plotName = this.addExtension(str.Trim());
                    break;
                case (int)ID.AlignCfg:
                    OblelorParameterParser.ParseValue(token[0], token[1], out str);
                    this.alignName = this.addExtension(str.Trim());
                    break;
                }
            } catch (Exception excp) {
                throw excp;
            }
        }

        /// <summary>
        /// レシピファイルの読み込み
        /// </summary>
        /// <param name="name">ファイル名</param>
        /// <returns>成功ならtrue</returns>
        public bool ReadRecipe(string name)
        {
            Exception excp;

            try {
                // If the recipe itself cannot be read, the method returns false at once with
                // errMsg holding that error alone, and no sub-file is attempted.
                this.Read(name);
            } catch (Exception execp) {
                excp = execp;
                errMsg = excp.Message;
                return false;
            }

            string recipeDir = System.IO.Path.GetDirectoryName(name);

            //// ファイルパスの生成
            string filepath;
            try {
                // Replace acts on every case-sensitive "Recipe" in the path. For example,
                // "/data/Recipe/A/r.xcf" leads to "/data/Position/A/" followed by posName.
                filepath = recipeDir.Replace("Recipe", "Position") + System.IO.Path.DirectorySeparatorChar + this.posName;
                // Each sub-file has its own try, so one failure does not stop the others. Each
                // message is appended followed by a newline.
                this.ReadRecipeByID(RecipeFile.ID.PosCfg, filepath);
            } catch (Exception execp) {
                excp = execp;
                errMsg = errMsg + excp.Message + Environment.NewLine;
            }

            try {
                filepath = recipeDir.Replace("Recipe", "Beam") + System.IO.Path.DirectorySeparatorChar + this.beamName;
                this.ReadRecipeByID(RecipeFile.ID.BeamCfg, filepath);
            } catch (Exception execp) {
                excp = execp;
                errMsg = errMsg + excp.Message + Environment.NewLine;
            }
            try {
                filepath = recipeDir.Replace("Recipe", "Alignment") + System.IO.Path.DirectorySeparatorChar + this.alignName;
                this.ReadRecipeByID(RecipeFile.ID.AlignCfg, filepath);
            } catch (Exception execp) {
                excp = execp;
                errMsg = errMsg + excp.Message + Environment.NewLine;
            }

            try {
                filepath = recipeDir.Replace("Recipe", "Plot") + System.IO.Path.DirectorySeparatorChar + this.plotName;
                this.ReadRecipeByID(RecipeFile.ID.PlotCfg, filepath);
            } catch (Exception execp) {
                excp = execp;
                errMsg = errMsg + excp.Message + Environment.NewLine;
            }

            // Any sub-file error gives false, but the configs that did load remain available
            // through the properties.
            if (errMsg.Length > 0) return false;
            return true;
        }

        /// <summary>
        /// Each branch replaces its field with a new object before testing that the file exists. On
        /// a missing file, the property therefore holds a fresh default object, not the one from
        /// before.
        /// </summary>
        public void ReadRecipeByID(ID id, string fname)
        {
            try {
                if (id == ID.PosCfg) {
                    this.posCfg = new OblelorPositionCfgFile();
                    if (File.Exists(fname)) {
                        if (this.bootCfg != null) {
                            // Without a boot file, the position config keeps its boot-file maximum
                            // counts.
                            this.posCfg.SetNumHead(this.bootCfg.HeadCount);
                            this.posCfg.SetHeadPitch(this.bootCfg.HeadPitch);
                        }
                        this.posCfg.Read(fname);
                    } else {
                        throw new FileNotFoundException();
                    }
                } else if (id == ID.BeamCfg) {
                    this.beamCfg = new OblelorBeamCfgFile();
                    if (File.Exists(fname)) {
                        // Without a boot file the beam config takes a default one's head count and type.
                        OblelorBootFile boot = (this.bootCfg != null) ? this.bootCfg : new OblelorBootFile();
                        this.beamCfg.SetCount(boot.HeadCount, boot.HeadPitch, boot);
                        this.beamCfg.Read(fname);
                    } else {
                        throw new FileNotFoundException();
                    }
                } else if (id == ID.AlignCfg) {
                    this.alignCfg = new OblelorAlignCfgFile();
                    if (File.Exists(fname)) {
                        // The alignment reader reports failure through its return value. That
                        // failure is turned into an exception that carries the file name and the
                        // reader's ErrMsg.
                        if (!this.alignCfg.Read(fname)) throw new Exception(fname + " " + this.alignCfg.ErrMsg);
                    }
                    else throw new FileNotFoundException();
                } else if (id == ID.PlotCfg) {
                    this.plotCfg = new OblelorPlotCfgFile();
                    // On ORPHIS_PP machines the plot config uses the OblelorPlotCfgFileFace type.
                    if (this.bootCfg != null && this.bootCfg.MachineType == Values.MachineType.ORPHIS_PP) {
                        // The assignment shows that OblelorPlotCfgFileFace derives from
                        // OblelorPlotCfgFile. It replaces the object created just above.
                        this.plotCfg =  new OblelorPlotCfgFileFace();
                    }
                    if (File.Exists(fname)) {
                        if (this.bootCfg != null) {
                            // The EDAC type and boot file are set before Read is called.
                            this.plotCfg.EdacType = this.bootCfg.EdacType;
                            this.plotCfg.SetBootcfg(this.bootCfg);
                        }
                        this.plotCfg.Read(fname);
                    } else {
                        throw new FileNotFoundException();
                    }
                }
            } catch (FileNotFoundException) {
                // This catch matches the Oblelor.McLibs not-found type, aliased at the top of the
                // file. It rethrows with a message saying the file does not exist, followed by
                // fname. System.IO file-not-found errors from inside a Read reach the general
                // catch instead.
                throw new FileNotFoundException("ファイルが存在しません。" + fname);
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// ファイルへ書き出す
        /// </summary>
        /// <param name="fname">filename</param>
        public override void Save(string fname)
        {
            try {
                // Recipe files are saved with the ".xcf" extension, while sub-configs use ".cfg".
                Save(fname, ".xcf");
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// StreamWriterへ書き込む
        /// </summary>
        /// <param name="writer">対象StreamWriter</param>
        protected override void storeParameters(StreamWriter writer)
        {
            if (writer != null) {
                writer.Write(this.ToString());
            }
        }

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < this.ptbl.Count; i++) {
                // The name is padded to 16 characters before " =". For example, a posName of
                // std.cfg is written as "PositionConfig   = std.cfg".
                string text = string.Format("{0,-16} =", this.ptbl[i].Param);
                string fname;
                switch (this.ptbl[i].ID) {
                case (int)ID.PosCfg:
                    fname = this.posName;
                    break;
                case (int)ID.BeamCfg:
                    fname = this.beamName;
                    break;
                case (int)ID.PlotCfg:
                    fname = this.plotName;
                    break;
                case (int)ID.AlignCfg:
                    fname = this.alignName;
                    break;
                default:
                    // IDs with no name field get no line.
                    continue;
                }

                sb.AppendFormat("{0} {1}", text, fname);
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// プロパティ PosConfig
        /// </summary>
        public OblelorPositionCfgFile PosConfig
        {
            // Null until ReadRecipe, ReadRecipeByID or this setter assigns it.
            get { return this.posCfg; }
            set { this.posCfg = value; }
        }

        /// <summary>
        /// プロパティ BeamConfig
        /// </summary>
        public OblelorBeamCfgFile BeamConfig
        {
            get { return this.beamCfg; }
            set { this.beamCfg = value; }
        }

        /// <summary>
        /// プロパティ PlotConfig
        /// </summary>
        public OblelorPlotCfgFile PlotConfig
        {
            get { return this.plotCfg; }
            set { this.plotCfg = value; }
        }

        /// <summary>
        /// プロパティ AlignConfig
        /// </summary>
        public OblelorAlignCfgFile AlignConfig
        {
            get { return this.alignCfg; }
            set { this.alignCfg = value; }
        }

        /// <summary>
        /// ポジションファイル名
        /// </summary>
        public string PosName
        {
            get { return posName; }
            set
            {
                // A null or empty value is stored as an empty string, not "none", so ToString
                // writes nothing after the "=".
                if (string.IsNullOrEmpty(value)) posName = "";
                else posName = value;
            }
        }

        /// <summary>
        /// ビームファイル名
        /// </summary>
        public string BeamName
        {
            get { return beamName; }
            set
            {
                if (string.IsNullOrEmpty(value)) beamName = "";
                else beamName = value;
            }
        }

        /// <summary>
        /// プロットファイル名
        /// </summary>
        public string PlotName
        {
            get { return plotName; }
            set
            {
                if (string.IsNullOrEmpty(value)) plotName = "";
                else plotName = value;
            }
        }

        /// <summary>
        /// アライナーファイル名
        /// </summary>
        public string AlignName
        {
            get { return alignName; }
            set
            {
                if (string.IsNullOrEmpty(value)) alignName = "";
                else alignName = value;
            }
        }


        /// <summary>
        /// 拡張子の追加
        /// </summary>
        /// <param name="text">対象文字列</param>
        /// <returns></returns>
        private string addExtension(string text)
        {
            // The comparison ignores case. For example, "a.CFG" is kept as it is, "a.txt" becomes
            // "a.txt.cfg", and "a" becomes "a.cfg".
            string ext = Path.GetExtension(text).ToLower();
            if (string.IsNullOrEmpty(ext) || ext != ".cfg") {
                return text + ".cfg";
            }
            return text;
        }

        public void SetBootCfg(OblelorBootFile bcfg)
        {
            this.bootCfg = bcfg;
        }
    }
}
