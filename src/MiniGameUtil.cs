using System;
using Startron.Spacejack;

namespace Startron
{
    /// <summary>
    /// Rules of the Spacejack table: hand totals and a fresh table.
    /// </summary>
    static class MiniGameUtil
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Every total of the hand, with 0, 1, 2 ... of its aces counted as 11 instead of 1, so a
        /// hand with n aces gives n + 1 totals. Ranks 1 to 9 are worth 2 to 10 and ranks 10 to 12
        /// are worth 10. Empty slots are skipped.
        /// </summary>
        public static int[] GetTotalsWithAces(Card[] hand)
        {
            int total = 0;
            int aces = 0;
            foreach (Card card in hand)
            {
                if (card != null)
                {
                    int rank = card.face % 13;
                    if (rank == 0)
                    {
                        aces++;
                        total += 1;
                    }
                    else if (rank >= 10)
                    {
                        total += 10;
                    }
                    else
                    {
                        total += rank + 1;
                    }
                }
            }
            int[] totals = new int[aces + 1];
            for (int i = 0; i <= aces; i++)
            {
                totals[i] = total + i * 10;
            }
            return totals;
        }

        /// <summary>
        /// The highest total at or under the goal. When every total is over the goal, the lowest
        /// one, so a busted bot stops drawing and folds when it bets.
        /// </summary>
        public static int GetClosestTotal(int[] totals, int goal)
        {
            int closest = -1;
            foreach (int total in totals)
            {
                if (total <= goal && total > closest)
                {
                    closest = total;
                }
            }
            if (closest < 0)
            {
                closest = GetLowestTotal(totals);
            }
            return closest;
        }

        public static int GetLowestTotal(int[] totals)
        {
            int lowest = int.MaxValue;
            foreach (int total in totals)
            {
                if (total < lowest)
                {
                    lowest = total;
                }
            }
            return lowest;
        }

        /// <summary>
        /// Clears the table for a new hand: no cards in play, no bets, nobody folded, the bottom
        /// player to bet first and each bot back on its idle frame.
        /// </summary>
        public static void ResetSpacejack()
        {
            SpacejackGameState.halt = false;
            SpacejackGameState.playerBottomFold = false;
            SpacejackGameState.playerLeftFold = false;
            SpacejackGameState.playerTopFold = false;
            SpacejackGameState.playerRightFold = false;
            SpacejackGameState.cardsInPlay = new bool[52];

            SpacejackGameState.mode = SpacejackConstant.END;
            SpacejackGameState.dealCounter = 0;
            SpacejackGameState.lastCard = 0;
            SpacejackGameState.playerBottomLastCard = 0;
            SpacejackGameState.playerLeftLastCard = 0;
            SpacejackGameState.playerTopLastCard = 0;
            SpacejackGameState.playerRightLastCard = 0;
            SpacejackGameState.playerBetting = SpacejackConstant.BOTTOM_PLAYER;
            SpacejackGameState.playerWon = SpacejackConstant.NO_PLAYER;

            // Each bot is one of the character sets (four frames each) and starts on its first.
            SpacejackGameState.leftFrame = 4;
            SpacejackGameState.topFrame = 8;
            SpacejackGameState.rightFrame = 12;

            SpacejackGameState.pot = 0;
            SpacejackGameState.lastPot = 0;
            SpacejackGameState.playerBottomBet = 0;
            SpacejackGameState.playerLeftBet = 0;
            SpacejackGameState.playerTopBet = 0;
            SpacejackGameState.playerRightBet = 0;
            SpacejackGameState.lastHighestBet = 0;

            // One slot for every card of the deck, so lastCard can never run past the end.
            SpacejackGameState.cards = new Card[52];
            SpacejackGameState.playerBottomHand = new Card[SpacejackConstant.MAX_HAND];
            SpacejackGameState.playerLeftHand = new Card[SpacejackConstant.MAX_HAND];
            SpacejackGameState.playerTopHand = new Card[SpacejackConstant.MAX_HAND];
            SpacejackGameState.playerRightHand = new Card[SpacejackConstant.MAX_HAND];
        }

        /// <summary>
        /// A bot dealt an ace gives itself away: it switches to another frame of its set.
        /// </summary>
        public static void Fidget(byte player)
        {
            switch (player)
            {
                case SpacejackConstant.LEFT_PLAYER:
                    SpacejackGameState.leftFrame = OtherFrame(SpacejackGameState.leftFrame);
                    break;
                case SpacejackConstant.TOP_PLAYER:
                    SpacejackGameState.topFrame = OtherFrame(SpacejackGameState.topFrame);
                    break;
                case SpacejackConstant.RIGHT_PLAYER:
                    SpacejackGameState.rightFrame = OtherFrame(SpacejackGameState.rightFrame);
                    break;
            }
        }

        private static byte OtherFrame(byte frame)
        {
            return (byte)(frame - frame % 4 + (frame % 4 + 1 + random.Next(3)) % 4);
        }
    }
}
