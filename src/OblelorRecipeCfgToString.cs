namespace Oblelor.RecipeFile
{
    #region Classes Derived From OblelorRecipeCfgToString

    /// <summary>
    /// Recipe format to a string of classes
    /// </summary>
    public abstract class OblelorRecipeCfgToString
    {
        protected object cfgInfo;

        /// <summary>
        /// Recipe format string to be non-null
        /// </summary>
        protected string caret = ":";

        public OblelorRecipeCfgToString(object cfg)
        {
            this.cfgInfo = cfg;
        }

        /// <summary>
        /// Get the string parameter values in current format
        /// Recipe format string is non-null type in the output
        /// </summary>
        /// <returns>The format of the current character</returns>
        public virtual string ToStringWithUnit()
        {
            string output = string.Empty;
            // A null source gives an empty string without calling ParamToString.
            if (cfgInfo == null)
                return string.Empty;
            output += ParamToString();
            return output;
        }
        abstract public string ParamToString();
    }
    #endregion
}
