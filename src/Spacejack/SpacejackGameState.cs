/*
 * Static state shared by SpacejackProcessing, which changes it, and SpacejackRendering, which only
 * reads it: the round's mode, each seat's hand, bet and fold flag, the pot and the character
 * frames.
 */
namespace Startron.Spacejack
{
	class SpacejackGameState
	{
		public static bool halt;
		public static bool playerBottomFold;
		public static bool playerLeftFold;
		public static bool playerTopFold;
		public static bool playerRightFold;
		/// <summary>
		/// Indexed by card face 0 to 51; a true entry stops GetRandomCard from dealing that face
		/// again.
		/// </summary>
		public static bool[] cardsInPlay;

		public static byte mode;
		public static byte dealCounter;
		/// <summary>
		/// Next free index into cards; the per-seat LastCard fields count the cards in each hand.
		/// </summary>
		public static byte lastCard;
		public static byte playerBottomLastCard;
		public static byte playerLeftLastCard;
		public static byte playerTopLastCard;
		public static byte playerRightLastCard;

		public static byte playerBetting;
		public static byte playerWon;

		// **************** CHARACTERS ****************
		public static byte leftFrame;
		public static byte topFrame;
		public static byte rightFrame;

		public static int pot;
		public static int lastPot;
		public static int playerBottomBet;
		public static int playerLeftBet;
		public static int playerTopBet;
		public static int playerRightBet;
		public static int lastHighestBet;

		public static Card[] cards;
		public static Card[] playerBottomHand;
		public static Card[] playerLeftHand;
		public static Card[] playerTopHand;
		public static Card[] playerRightHand;
	}
}
