/*
 * Checks the message helpers. A define's body and header values, the audience and the due time all
 * survive a buffered copy. An absent audience reads back as null and an absent due time as
 * DateTime.MaxValue, and misusing a define throws.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using OnlineGameLibrary.Contract;
using OnlineGameLibrary.MessageEx;
using Xunit;

namespace LibraryTests
{
    public class MessageTests
    {
        static MessageDefine NewDefine()
        {
            var define = new MessageDefine("http://game", "PLAYER_JOINED", typeof(Player));
            // Header defines are positional: CreateMessage takes the header values after the body,
            // in this order, and HeaderContents returns them the same way, here 3 and then late.
            define.HeaderDefines.Add(new HeaderDefine("round", typeof(int)));
            define.HeaderDefines.Add(new HeaderDefine("note", typeof(string)));
            return define;
        }

        [Fact]
        public void BodyHeadersAudienceAndDueTimeComeBackFromABufferedCopy()
        {
            var define = NewDefine();
            var due = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            Message msg = define.CreateMessage(new Player { PlayerID = "p1", PlayerDisplayName = "One" }, 3, "late")
                .SetAudience(new List<string> { "p1", "p2" })
                .SetDueTime(due);

            // The copy goes through a buffer, so the checks below show that everything set on the
            // original travels inside the message itself.
            Message copy = msg.CreateBufferedCopy(int.MaxValue).CreateMessage();

            Assert.Equal("http://game", copy.GetScope());
            Assert.Equal("PLAYER_JOINED", copy.GetAction());
            Assert.Equal(new List<string> { "p1", "p2" }, copy.GetAudience());
            Assert.Equal(due, copy.GetDueTime());
            var content = define.GetMessage(copy);
            var player = Assert.IsType<Player>(content.MessageBodyContent);
            Assert.Equal("p1", player.PlayerID);
            Assert.Equal("One", player.PlayerDisplayName);
            Assert.Equal(new List<object> { 3, "late" }, content.HeaderContents);
        }

        [Fact]
        public void MissingAudienceAndDueTimeReadAsNullAndMaxValue()
        {
            Message msg = GameMessageDefines.GAME_END.CreateMessage(OnlineGameLibrary.Game.GameResult.Completed);
            Assert.Null(msg.GetAudience());
            Assert.Equal(DateTime.MaxValue, msg.GetDueTime());
        }

        [Fact]
        public void WrongHeaderCountAndOtherActionThrow()
        {
            var define = NewDefine();
            // This passes one header value where there are two header defines; Assert.Throws
            // requires exactly Exception, not a subclass of it.
            Assert.Throws<Exception>(() => define.CreateMessage(null, 3));
            Message other = GameMessageDefines.GAME_END.CreateMessage(OnlineGameLibrary.Game.GameResult.Completed);
            // A GAME_END message read through the PLAYER_JOINED define is refused rather than
            // misread.
            Assert.Throws<Exception>(() => define.GetMessage(other));
        }
    }
}
