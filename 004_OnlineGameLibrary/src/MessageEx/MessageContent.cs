/*
 * Result of MessageUtil.GetMessage: the definition used, the deserialized body and the header
 * values, listed in the same order as that definition's HeaderDefines. HeaderContents starts empty
 * and can be filled from outside but not replaced.
 */
using System.Collections.Generic;

namespace OnlineGameLibrary.MessageEx
{
    public class MessageContent
    {
        private MessageDefine _msgdef;

        public MessageDefine MessageDefine
        {
            get { return _msgdef; }
            set { _msgdef = value; }
        }

        private object _bodyContent;

        public object MessageBodyContent
        {
            get { return _bodyContent; }
            set { _bodyContent = value; }
        }

        private List<object> _headerContents;

        public List<object> HeaderContents
        {
            get { return _headerContents; }
            private set { _headerContents = value; }
        }

        public MessageContent()
        {
            HeaderContents = new List<object>();
        }
    }
}
