/*
 * Declares the message kinds exchanged about game rooms, each a MessageDefine pairing the room
 * namespace with an action name and a body type. MessageUtil.CreateMessage turns one into a WCF
 * message whose scope header is this namespace, and MessageUtil.GetMessage reads the body back as
 * the declared type. No header definitions are added to any of them, so each message is created
 * from a body alone.
 */
using System;
using System.Collections.Generic;
using OnlineGameLibrary.MessageEx;
using OnlineGameLibrary.Contract;
using System.Runtime.Serialization;

namespace OnlineGameLibrary.Contract
{
    public class GameRoomMessageDefines
    {
        public static string Namespace = @"http://gameroom";

        /// <summary>
        /// Collects every definition built in the static constructor, in declaration order.
        /// </summary>
        static readonly List<MessageDefine> _msgdefines = new List<MessageDefine>();
        public static readonly MessageDefine ROOM_GAMESTART;
        public static readonly MessageDefine ROOM_PLAYER_LEAVE;
        public static readonly MessageDefine ROOM_PLAYER_JOIN;
        public static readonly MessageDefine ROOM_PLAYER_UPDATE;
        public static readonly MessageDefine ROOM_CONFIG_UPDATE;
        public static readonly MessageDefine ROOM_UPDATE;
        public static readonly MessageDefine ROOM_NEW;
        public static readonly MessageDefine ROOM_DELETE;

        /// <summary>
        /// Runs once before the class is first used, so each readonly field is set before any
        /// caller reads it. For example, ROOM_DELETE carries only a room's Guid, while ROOM_UPDATE
        /// and ROOM_NEW carry a whole GameRoom.
        /// </summary>
        static GameRoomMessageDefines()
        {
            ROOM_GAMESTART = new MessageDefine(Namespace, "ROOM_GAMESTART", typeof(DateTime));
            _msgdefines.Add(ROOM_GAMESTART);
            ROOM_PLAYER_LEAVE = new MessageDefine(Namespace, "ROOM_PLAYER_LEAVE", typeof(Player));
            _msgdefines.Add(ROOM_PLAYER_LEAVE);
            ROOM_PLAYER_JOIN = new MessageDefine(Namespace, "ROOM_PLAYER_JOIN", typeof(Player));
            _msgdefines.Add(ROOM_PLAYER_JOIN);
            ROOM_PLAYER_UPDATE = new MessageDefine(Namespace, "ROOM_PLAYER_UPDATE", typeof(Player));
            _msgdefines.Add(ROOM_PLAYER_UPDATE);
            ROOM_CONFIG_UPDATE = new MessageDefine(Namespace, "ROOM_CONFIG_UPDATE", typeof(GameConfig));
            _msgdefines.Add(ROOM_CONFIG_UPDATE);
            ROOM_UPDATE = new MessageDefine(Namespace, "ROOM_UPDATE", typeof(GameRoom));
            _msgdefines.Add(ROOM_UPDATE);
            ROOM_NEW = new MessageDefine(Namespace, "ROOM_NEW", typeof(GameRoom));
            _msgdefines.Add(ROOM_NEW);
            ROOM_DELETE = new MessageDefine(Namespace, "ROOM_DELETE", typeof(Guid));
            _msgdefines.Add(ROOM_DELETE);
        }
    }

    
    [DataContract(Namespace = @"http://gameroom/messagecontract")]
    public class RoomUpdateMessage
    {
        GameRoomField _updatefield;
        [DataMember]
        public GameRoomField UpdateField
        {
            get { return _updatefield; }
            set { _updatefield = value; }
        }
    }
}
