/*
 * Plain data carried by GAME_RESULT: the actions of both players, the result text and a round
 * number.
 */
namespace SampleGame
{
    public class SampleGameResult
    {
        private SampleGameAction _playeraaction;
        private SampleGameAction _playerbaction;
        private string _result;
        private int _round;

        public SampleGameAction PlayerAAction { get { return _playeraaction; } set { _playeraaction = value; } }
        public SampleGameAction PlayerBAction { get { return _playerbaction; } set { _playerbaction = value; } }

        /// <summary>
        /// The client shows this text as it is in its message text block.
        /// </summary>
        public string Result { get { return _result; } set { _result = value; } }
        public int Round { get { return _round; } set { _round = value; } }
    }
}
