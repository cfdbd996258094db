/*
 * The three hand choices, plus None for when no hand is selected.
 */
namespace SampleGame
{
    public enum SampleGameAction
    {
        None = 0,
        Rock = 1,
        Paper = 2,
        Scissors = 3,
    }
}
