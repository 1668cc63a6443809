// Stand-in for the maker's library Oblelor.McLibs, written from what src/ calls: the machine's
// environment settings. Read() loads the properties from a plain "Name = value" file whose path
// is given by the environment variable OBLELOR_ENV_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Oblelor.McLibs
{
    public class OblelorEnvParamCommon
    {
        public const string FileVariable = "OBLELOR_ENV_FILE";

        public int HeadStartNo { get; set; }

        /// <summary>
        /// Sets each property named in the file; throws when the variable is unset, the file is
        /// missing, or a value can't be read.
        /// </summary>
        public void Read()
        {
            string path = Environment.GetEnvironmentVariable(FileVariable);
            if (string.IsNullOrEmpty(path)) throw new InvalidValueException(FileVariable + " is not set");
            if (!File.Exists(path)) throw new FileNotFoundException(path);

            foreach (string raw in File.ReadAllLines(path))
            {
                List<string> tokens = OblelorStringToken.StrToken(raw, new char[] { '=' });
                if (tokens == null || tokens.Count != 2) continue;
                PropertyInfo p = GetType().GetProperty(tokens[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (p == null) continue;
                if (p.PropertyType == typeof(bool))
                    p.SetValue(this, OblelorParameterParser.GetBoolean(tokens, 1));
                else
                    p.SetValue(this, OblelorParameterParser.GetInteger(tokens, 1));
            }
        }
    }

    public class OblelorEnvParamEDi : OblelorEnvParamCommon
    {
        public bool IsActiveOnlyTop { get; set; }
        public bool IsActiveOnlyBot { get; set; }
        public bool AlignTransmittedLightEnabled { get; set; }
        public bool LedLightControllerCoaxialLightEnabled { get; set; }
        public bool PreAlignDimmerEnabled { get; set; }
    }
}
