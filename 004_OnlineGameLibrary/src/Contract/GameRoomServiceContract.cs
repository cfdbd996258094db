/*
 * Defines the duplex WCF contract between a game client and the room service. Each request is an
 * asynchronous Begin/End pair covering login, heartbeat, room listing, creating, joining and
 * leaving rooms, config and player loading, and game start. Raw game Messages travel both ways
 * under the same fixed action: clients send them one-way to SendMessageToGame, and the service
 * pushes them back through the callback's SendGameMessage. Only AttendGameRoom and PlayerLogin
 * send an identifying value; every other operation takes no player or room argument.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace OnlineGameLibrary.Contract
{
    /// <summary>
    /// The CallbackContract makes the contract duplex, so the binding used with it must support
    /// callbacks to the client.
    /// </summary>
    [ServiceContract(Namespace = "http://gameservice", CallbackContract = typeof(IGameRoomServiceCallBack))]
    public interface IGameRoomService
    {
        /// <summary>
        /// With AsyncPattern the Begin method is the operation, and its unattributed End partner,
        /// matched by name, returns the reply.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUserHeartBeat(AsyncCallback callback, Object asyncState);
        /// <summary>
        /// Returns nothing, so a heartbeat only completes or throws.
        /// </summary>
        void EndUserHeartBeat(IAsyncResult result);
        //User update player state
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdatePlayerState(PlayerState state, AsyncCallback callback, Object asyncState);
        /// <summary>
        /// Several operations report their outcome as an OperationResult rather than throwing.
        /// </summary>
        OperationResult EndUpdatePlayerState(IAsyncResult result);
        //User get gamelist
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetGameList(AsyncCallback callback, Object asyncState);
        List<GameInfo> EndGetGameList(IAsyncResult result);
        //User get game rooms
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetGameRooms(AsyncCallback callback, Object asyncState);
        List<GameRoom> EndGetGameRooms(IAsyncResult result);
        //User create game room
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCreateGameRoom(GameConfig config, AsyncCallback callback, Object asyncState);
        GameRoom EndCreateGameRoom(IAsyncResult result);
        //User update game config
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateGameConfig(GameConfig config, AsyncCallback callback, Object asyncState);
        OperationResult EndUpdateGameConfig(IAsyncResult result);
        //User attend game room
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAttendGameRoom(Guid gameid, AsyncCallback callback, Object asyncState);
        GameRoom EndAttendGameRoom(IAsyncResult result);
        //User leave game room
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLeaveGameRoom(AsyncCallback callback, Object asyncState);
        OperationResult EndLeaveGameRoom(IAsyncResult result);
        //User game begin
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGameStart(AsyncCallback callback, Object asyncState);
        OperationResult EndGameStart(IAsyncResult result);
        //User load game config
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLoadGameConfig(AsyncCallback callback, Object asyncState);
        GameConfig EndLoadGameConfig(IAsyncResult result);
        //User load game player
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLoadPlayer(AsyncCallback callback, Object asyncState);
        List<Player> EndLoadPlayer(IAsyncResult result);
        //Player login
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginPlayerLogin(string name, AsyncCallback callback, Object asyncState);
        Player EndPlayerLogin(IAsyncResult result);
        //Game control message
        [OperationContract(AsyncPattern = true, IsOneWay = true, Action = "http://gameaction")]
        IAsyncResult BeginSendMessageToGame(Message msg, AsyncCallback callback, Object asyncState);
        /// <summary>
        /// Because the operation is one-way, End only completes the local send and cannot carry
        /// back a result from the game's handling.
        /// </summary>
        void EndSendMessageToGame(IAsyncResult result);
    }

    /// <summary>
    /// 回调
    /// </summary>
    public interface IGameRoomServiceCallBack
    {
        //Send game message
        [OperationContract(IsOneWay = true, Action = "http://gameaction")]
        void SendGameMessage(Message msg);
    }
}
