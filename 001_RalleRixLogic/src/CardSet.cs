/*
 * Builds a deck of tile cards and deals them one at a time, removing each card from the list as it
 * is handed out. InitCardSet fills the list through AddCard, which sets each card's CardType from
 * whether its castle and road values are nonzero. GetCard returns the first card once, then draws
 * the rest at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalleRix.Logic
{
    public class CardSet
    {
        List<Card> cards = null;
        Random rand = new Random();
        public CardSet()
        {
            InitCardSet();
        }
        bool firstcard = true;
        public void InitCardSet()
        {
            // Eighteen AddCard calls of four copies each, plus one church card, give 73 cards.
            cards = new List<Card>();

            AddCard(0, 1, 4);
            AddCard(0, 16777472, 4);
            AddCard(0, 16842752, 4);
            AddCard(0, 16909056, 4);
            AddCard(0, 16909060, 4);
            AddCard(16777216, 0, 4);
            AddCard(16777216, 65537, 4);
            AddCard(16777472, 0, 4);
            AddCard(16777728, 0, 4);
            AddCard(16842752, 0, 4);
            AddCard(16842752, 257, 4);
            AddCard(16843008, 0, 4);
            AddCard(16843009, 0, 4);
            AddCard(16777216, 65792, 4);
            AddCard(16777216, 257, 4);
            AddCard(16777216, 66051, 4);
            AddCard(16908288, 0, 4);
            AddCard(16843008, 1, 4);
            cards.Add(new Card() { CardType = RalleRix.Logic.CardType.Church });
        }
        void AddCard(int castledata, int roaddata, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Types combine as flags: AddCard(16777216, 65537, 4) has both values nonzero, so
                // each copy gets Castle | Road.
                CardType cardtype = CardType.Empty;
                if (castledata != 0)
                    cardtype = cardtype | CardType.Castle;
                if (roaddata != 0)
                    cardtype = cardtype | CardType.Road;
                cards.Add(new Card() { CardType = cardtype, CastleData = castledata, RoadData = roaddata });
            }
        }
        public int Count
        {
            get { return cards.Count; }
        }
        public Card GetCard()
        {
            // An empty deck yields null rather than throwing.
            if (cards.Count == 0)
                return null;
            else
            {
                int index =0;
                // The very first draw takes index 0, which is the first road card added, so play
                // starts from a fixed card. Later draws pick a random index among the cards left.
                if (firstcard)
                {
                    firstcard = false;
                }
                else
                     index = rand.Next(cards.Count);

                Card card = cards[index];
                cards.RemoveAt(index);
                return card;
            }
        }


    }
}
