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
}
