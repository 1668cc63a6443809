using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    #region Recipe Base Class

    /// <summary>
    /// Recipe classes that get setup and initialize functions
    /// </summary>
    public abstract class OblelorAlignCfgBase
    {
        /// <summary>
        /// Initialize Parameters
        /// </summary>
        abstract public void InitParamTable();

        /// <summary>
        /// Initialize Recipe
        /// </summary>
        abstract public void Initialize();

        /// <summary>
        /// Conversion to Recipe parameters
        /// </summary>
        /// <param name="args"> Token list</param>
        /// <returns> if not collect Surface item -> False </returns>
        abstract public bool SetParameter(List<string> args);
    }
    #endregion

    /// <summary>
    /// Reads .cfg files and converts them to the alignment structure.
    /// </summary>
    public class OblelorAlignCfgFile : ConfigFile
    {
        /// <summary>
        /// Upper limits for camera and light counts used by the configuration sections.
        /// </summary>
        public const int MaxNumCam = 4;
        public const int MaxNumLight = 3;

        public OblelorAlignCfgMecha Mecha = new OblelorAlignCfgMecha();
        public OblelorAlignCfgLight Light = new OblelorAlignCfgLight();
        public OblelorAlignCfgMode Mode = new OblelorAlignCfgMode();
        public OblelorAlignCfgCorrect Correct = new OblelorAlignCfgCorrect();
        public OblelorAlignCfgLimit Limit = new OblelorAlignCfgLimit();

        private string myName;
        private string errMsg;

        /// <summary>
        /// Builds each section's parameter table and then fills in default values, in that order.
        /// </summary>
        public OblelorAlignCfgFile()
            : base()
        {
            InitParamTable();
            initialize();
        }

        #region Initialize Recipe

        /// <summary>
        /// Initialize the Parameters
        /// </summary>
        private void InitParamTable()
        {
            Mecha.InitParamTable();
            Light.InitParamTable();
            Mode.InitParamTable();
            Correct.InitParamTable();
            Limit.InitParamTable();
        }

        /// <summary>
        /// Recipe Initialize
        /// </summary>
        protected override void initialize()
        {
            Mecha.Initialize();
            Light.Initialize();
            Mode.Initialize();
            Correct.Initialize();
            Limit.Initialize();
        }
        #endregion

        /// <summary>
        /// Recipe Read
        /// </summary>
        /// <param name="fname"> file path </param>
        /// <returns> true: read succeeded </returns>
        public bool Read(string fname)
        {
            // Defaults are restored before loading, so keys missing from the file keep their
            // default values instead of values from an earlier read.
            initialize();
            try
            {
                base.Load(fname);
                // The name is kept only when the load succeeds; on failure the message is stored
                // and false is returned.
                myName = fname;
            }
            catch (Exception err)
            {
                errMsg = err.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Conversion to Recipe parameters
        /// </summary>
        /// <param name="token"> Token list</param>
        protected override void setParameter(List<string> token)
        {
            try
            {
                int parCount;
                // A line with fewer than two tokens has a key but no value and is ignored.
                if (token == null || (parCount = token.Count) <= 1) return;

                if (Mecha.SetParameter(token)) return;
                if (Light.SetParameter(token)) return;
                if (Mode.SetParameter(token)) return;
                if (Correct.SetParameter(token)) return;
                if (Limit.SetParameter(token)) return;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Recipe Save
        /// </summary>
        public virtual bool Save(string fname)
        {
            try
            {
                base.Save(fname, ".cfg");

            }
            catch (Exception err)
            {
                errMsg = err.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Save the file as .cfg.
        /// </summary>
        public virtual bool Save4Cfg(string fname)
        {
            try
            {
                base.Save(fname, ".cfg");
            }
            catch (Exception err)
            {
                errMsg = err.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The object of a configuration file format type to output to StreamWriter declarations
        /// </summary>
        /// <param name="writer">StreamWriter</param>
        protected override void storeParameters(StreamWriter writer)
        {
            if (writer != null)
            {
                writer.Write(this.ToString());
            }
        }

        /// <summary>
        /// String conversion of the object type in a configuration file format.
        /// </summary>
        /// <returns>The format of a configuration file</returns>
        public override string ToString()
        {
            // Sections are written in a fixed order, each under a "#" heading line.
            StringBuilder param = new StringBuilder(256);
            param.AppendLine();
            param.AppendLine("# Mechanical settings");
            param.Append(Mecha.ParamToString());

            param.AppendLine();
            param.AppendLine("# Light setting");
            param.AppendLine();
            param.Append(Light.ParamToString());

            param.AppendLine();
            param.AppendLine("# Mode or Type setting");
            param.AppendLine();
            param.Append(Mode.ParamToString());

            param.AppendLine();
            param.AppendLine("# Correct setting");
            param.AppendLine();
            param.Append(Correct.ParamToString());

            param.AppendLine();
            param.AppendLine("# Limit setting");
            param.AppendLine();
            param.Append(Limit.ParamToString());

            return param.ToString();
        }

        public string ErrMsg { get { return errMsg; } }

        /// <summary>
        /// By parameter ID, get the parameter string that matches
        /// </summary>
        /// <returns>Parameter string corresponding to id</returns>
        public string GetID2Param(int id)
        {
            string val = Mecha.Ptbl.GetID2Param(id);
            if ((val != null) && (val.Length > 0))
                return val;

            val = Light.Ptbl.GetID2Param(id);
            if ((val != null) && (val.Length > 0))
                return val;

            val = Mode.Ptbl.GetID2Param(id);
            if ((val != null) && (val.Length > 0))
                return val;

            val = Correct.Ptbl.GetID2Param(id);
            if ((val != null) && (val.Length > 0))
                return val;

            val = Limit.Ptbl.GetID2Param(id);
            if ((val != null) && (val.Length > 0))
                return val;

            return string.Empty;
        }

        public virtual void CopyFrom(OblelorAlignCfgFile src)
        {
            // Copying from null does nothing, and so does copying an object onto itself.
            if ((src == null) || object.ReferenceEquals(this, src)) return;
            
            this.Light.CopyFrom(src.Light);
            this.Limit.CopyFrom(src.Limit);
            this.Correct.CopyFrom(src.Correct);
            this.Mecha.CopyFrom(src.Mecha);
            this.Mode.CopyFrom(src.Mode);
        }

        /// <summary>
        /// Conversion to Recipe parameters
        /// </summary>
        public void SetParameter(List<string> args)
        {
            try
            {
                setParameter(args);
            }
            catch (Exception err)
            {
                throw err;
            }
        }
    }
}
