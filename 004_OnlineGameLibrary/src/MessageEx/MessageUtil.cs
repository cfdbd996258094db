/*
 * Extension methods that give WCF messages a game-level addressing scheme. Every message is
 * created with one fixed WS-Addressing action. The routing data travel as custom headers in a
 * shared system namespace: a scope naming the message family, an action, an optional audience list
 * and an optional due time. CreateMessage and GetMessage use a MessageDefine to write and read the
 * body and any defined headers, and keep those headers in the definition's own namespace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using System.Reflection;


namespace OnlineGameLibrary.MessageEx
{
    public static class MessageUtil
    {
        static MessageVersion _msgver = MessageVersion.Soap12WSAddressing10;

        /// <summary>
        /// Fixed WS-Addressing action for every created message; the logical action travels in the
        /// separate action header instead.
        /// </summary>
        const string _real_action = @"http://gameaction";
        const string _sys_ns = @"http://gamemessage";

        const string _sys_scope = "scope";

        const string _sys_action = "action";

        const string _game_aud = "gameaudience";

        const string _game_due = "gameduetime";
        //所有和Message有关的扩展函数都位于这里
        #region SystemHeader Util

        public static string GetScope(this Message msg)
        {
            // GetHeader throws MessageHeaderException when no scope header exists, so this expects
            // messages built by CreateMessage.
            return msg.Headers.GetHeader<string>(_sys_scope, _sys_ns);
        }

        private static Message SetScope(this Message msg, string scope)
        {
            msg.Headers.Add(MessageHeader.CreateHeader(_sys_scope, _sys_ns, scope));
            return msg;
        }

        public static string GetAction(this Message msg)
        {
            return msg.Headers.GetHeader<string>(_sys_action, _sys_ns);
        }

        private static Message SetAction(this Message msg, string action)
        {
            msg.Headers.Add(MessageHeader.CreateHeader(_sys_action, _sys_ns, action));
            return msg;
        }
        
        #endregion

        #region Audience Util

        public static Message SetAudience(this Message msg, IList<string> plist)
        {
            msg.Headers.Add(MessageHeader.CreateHeader(_game_aud, _sys_ns, plist));
            return msg;
        }

        /// <summary>
        /// Returns null when the header is absent, which GameBase treats as a message for the whole
        /// game rather than for listed players.
        /// </summary>
        public static List<string> GetAudience(this Message msg)
        {
            if (msg.Headers.FindHeader(_game_aud, _sys_ns) == -1)
                return null;
            return msg.Headers.GetHeader<List<string>>(_game_aud, _sys_ns);
        }

        #endregion

        #region DueTime Util

        public static Message SetDueTime(this Message msg, DateTime duetime)
        {
            msg.Headers.Add(MessageHeader.CreateHeader(_game_due, _sys_ns, duetime));
            return msg;
        }

        public static DateTime GetDueTime(this Message msg)
        {
            // Without a due time header the message never expires: DateTime.MaxValue is returned.
            if (msg.Headers.FindHeader(_game_due, _sys_ns) == -1)
                return DateTime.MaxValue;
            return msg.Headers.GetHeader<DateTime>(_game_due, _sys_ns);
        }
        #endregion

        //以上是原语
        //以下是通过消息定义来操作的函数
        
        #region MessageDefinedMethods

        public static Message CreateMessage(this MessageDefine msgdef, object body = null, params object[] headers)
        {
            // Header values are matched to HeaderDefines by position, so the counts must agree; a
            // definition with no header defines accepts only a body.
            if (headers.Length != msgdef.HeaderDefines.Count)
                throw new Exception("header count not correct");
            Message retmsg = Message.CreateMessage(_msgver, _real_action, body);
            retmsg.SetScope(msgdef.Namespace);
            retmsg.SetAction(msgdef.Action);
            for (int i = 0; i < headers.Length; i++)
            {
                retmsg.Headers.Add(
                    MessageHeader.CreateHeader(msgdef.HeaderDefines[i].HeaderName,
                                              msgdef.Namespace,
                                              headers[i])
                    );
            }
            return retmsg;
        }

        public static MessageContent GetMessage(this MessageDefine msgdef, Message msg)
        {
            if (msgdef.IsMessageMatch(msg)==false)
                throw new Exception("message action not match");

            MessageContent retcontent = new MessageContent();

            retcontent.MessageDefine = msgdef;
            // Calls the generic Message.GetBody<T>() through reflection because the body type is
            // known only at run time from BodyType; a message body can be read once, so this
            // consumes the message.
            MethodInfo mi1 = typeof(Message).GetMethod("GetBody", new Type[0]);
            MethodInfo mi2 = mi1.MakeGenericMethod(msgdef.BodyType);
            retcontent.MessageBodyContent = 
                mi2.Invoke(msg,new object[]{
            });

            // Each defined header is read by its name in the definition's namespace as its
            // ValueType, and added in definition order.
            foreach(var header in msgdef.HeaderDefines){
                MethodInfo mi3 = typeof(MessageHeaders).GetMethod("GetHeader", new Type[]{typeof(string),typeof(string)});
                MethodInfo mi4 = mi3.MakeGenericMethod(header.ValueType);
                retcontent.HeaderContents.Add(
                    mi4.Invoke(msg.Headers,new object[]{
                        header.HeaderName,msgdef.Namespace
                    })
                );
            }
            return retcontent;
        }
        #endregion
    }
}
