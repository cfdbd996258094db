/*
 * Describes one kind of game message: the namespace used as its scope, the action name, the body
 * type and an ordered list of extra headers, from which MessageUtil builds and reads messages.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;

namespace OnlineGameLibrary.MessageEx
{
    public class MessageDefine
    {
        private MessageVersion _msgver;

        public MessageVersion MessageVersion
        {
            get { return _msgver; }
            set { _msgver = value; }
        }

        private string _namespace;

        public string Namespace
        {
            get { return _namespace; }
            set { _namespace = value; }
        }

        private string _action;

        public string Action
        {
            get { return _action; }
            set { _action = value; }
        }

        private Type _bodyType;

        public Type BodyType
        {
            get { return _bodyType; }
            set { _bodyType = value; }
        }

        private List<HeaderDefine> _headersDefines;

        public List<HeaderDefine> HeaderDefines
        {
            get { return _headersDefines; }
            private set { _headersDefines = value; }
        }

        /// <summary>
        /// Matches on the action header alone; scope and body type are not checked, so any message
        /// with the same action name is accepted.
        /// </summary>
        public bool IsMessageMatch(Message msg)
        {
            string act = msg.GetAction();
            if (act == this.Action)
                return true;

            return false;
        }

        public MessageDefine(string ns, string action, Type bodytype)
        {
            Namespace = ns;
            Action = action;
            BodyType = bodytype;
            HeaderDefines = new List<HeaderDefine>();
            // Defaults to SOAP 1.2 with WS-Addressing 1.0, the same version MessageUtil uses when
            // it creates messages.
            MessageVersion = MessageVersion.Soap12WSAddressing10;
        }
    }
}
