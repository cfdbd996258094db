/*
 * Describes one custom message header by name and value type; MessageUtil uses the name to write
 * the header and the type to read it back generically.
 */
using System;

namespace OnlineGameLibrary.MessageEx
{
    public class HeaderDefine
    {
        private Type _valuetype;

        public Type ValueType
        {
            get { return _valuetype; }
            private set { _valuetype = value; }
        }

        private string _headername;

        public string HeaderName
        {
            get { return _headername; }
            private set { _headername = value; }
        }

        public HeaderDefine(string name, Type valuetype)
        {
            HeaderName = name;
            ValueType = valuetype;
        }
    }
}
