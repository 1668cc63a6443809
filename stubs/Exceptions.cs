// Stand-in for the maker's library Oblelor.McLibs, written from what src/ calls: its exceptions.
using System;

namespace Oblelor.McLibs
{
    public class OblelorException : Exception
    {
        public int Code;

        public OblelorException(string message) : base(message) { }
        public OblelorException(string message, int code) : base(message) { Code = code; }
    }

    public class FileNotFoundException : OblelorException
    {
        public FileNotFoundException() : base("File not found") { }
        public FileNotFoundException(string message) : base(message) { }
    }

    public class InvalidValueException : OblelorException
    {
        public InvalidValueException(string message) : base(message) { }
    }

    public class BadFileFormatException : OblelorException
    {
        public BadFileFormatException(string message) : base(message) { }
    }

    public class BadFileNameException : OblelorException
    {
        public BadFileNameException() : base("Bad file name") { }
        public BadFileNameException(string message) : base(message) { }
    }

    public class ArgumentNullException : OblelorException
    {
        public ArgumentNullException(string message) : base(message) { }
    }

    /// <summary>The alarm codes src/ reports.</summary>
    public class Alarm
    {
        public enum DIM
        {
            FILE_READ_FAIL = 1,
            SYSTEM_FILE_PARSNG_FAIL,
            BOOT_CONFIG_FILE_IS_ABNORMAL,
            CalcLdConstError,
            CalcLdConstParamError,
        }
    }
}
