/*
 * Draws the card table each frame from SpacejackGameState without changing it. It draws the title,
 * chit count and leave hint, then the board, then a dealer area whose prompts, bet labels and
 * results depend on the mode. The three computer characters follow, and every dealt card comes
 * last, so cards paint over everything else. During REVEAL every card shows its face.
 */
namespace Startron.Spacejack
{
	class SpacejackRendering
	{
		public static void Draw()
		{
			int centreX = GameState.midScreenX;
			// y works out to 7 + 18 = 25, the row used for the side characters and bet labels. The
			// deck is drawn at y - 1 = 24, the spot Process deals cards from and returns them to.
			int y = SpacejackConstant.AVERAGE_VALUE + 18;

			// **************** BACKGROUND ****************
			ImageDrawUtil.DrawScene(Resource.tableScene);
			GeneralDrawUtil.DrawCentreText(GameState.text.GetText("spacejack"), GameState.midScreenX, 1);
			GeneralDrawUtil.DrawCentreText(GameState.text.GetText("chits") + " ¢" + GameState.chits.ToString(), GameState.midScreenX, GameState.screenHeight - 4);
			GeneralDrawUtil.DrawCentreText(GameState.text.GetText("leave"), GameState.midScreenX, GameState.screenHeight - 2, 'l');
			// **************** BOARD ****************
			GeneralDrawUtil.DrawBox(8, 9, 39, GameState.screenWidth - 9, 42);
			GeneralDrawUtil.DrawBox(7, 9, 9, GameState.screenWidth - 9, 41);
			GeneralDrawUtil.DrawBox(2, 10, 10, GameState.screenWidth - 10, 40);
			// **************** DEALER ****************
			switch (SpacejackGameState.mode)
			{
				case SpacejackConstant.END:
					// The dealer box spans centreX ± 5 and rows 22 to 29 around the deck.
					GeneralDrawUtil.DrawBox(7, centreX - 5, y - 3, centreX + 5, y + 3 + 1);
					MiniGameDrawUtil.DrawingPlayingCardBack(centreX, y - 1, false);
					// The character passed with a label, such as 'd' here and 't', 'p' and 'f'
					// below, is the key Process checks for that action.
					GeneralDrawUtil.DrawCentreText(GameState.text.GetText("deal"), centreX, y - 3 - 2, 'd');
					break;
				case SpacejackConstant.DEAL:
					GeneralDrawUtil.DrawBox(7, centreX - 5, y - 3, centreX + 5, y + 3 + 1);
					MiniGameDrawUtil.DrawingPlayingCardBack(centreX, y - 1, false);
					break;
				case SpacejackConstant.DRAW:
					GeneralDrawUtil.DrawBox(7, centreX - 5, y - 3, centreX + 5, y + 3 + 1);
					MiniGameDrawUtil.DrawingPlayingCardBack(centreX, y - 1, false);
					// The draw prompt disappears once the hand holds MAX_HAND, matching the limit
					// Process puts on the d key.
					if (SpacejackGameState.playerBottomLastCard < SpacejackConstant.MAX_HAND)
					{
						GeneralDrawUtil.DrawCentreText(GameState.text.GetText("drawCard"), centreX, y - 3 - 2, 'd');
					}
					GeneralDrawUtil.DrawText(GameState.text.GetText("bet"), centreX - 5, y + 3 + 1, 't');
					break;
				case SpacejackConstant.OTHER_PLAYERS_DRAW:
					GeneralDrawUtil.DrawBox(7, centreX - 5, y - 3, centreX + 5, y + 3 + 1);
					MiniGameDrawUtil.DrawingPlayingCardBack(centreX, y - 1, false);
					GeneralDrawUtil.DrawCentreText(GameState.text.GetText("otherPlayersDrawing"), centreX, y + 3 + 1);
					break;
				case SpacejackConstant.BET:
					// Computer bets are labelled only once a seat has bet or folded. Left's label
					// is right-aligned ending at centreX - 8, right's starts at centreX + 7, and
					// top's sits on row 18.
					if (SpacejackGameState.playerLeftBet > 0 || SpacejackGameState.playerLeftFold) GeneralDrawUtil.DrawRightText(SpacejackGameState.playerLeftFold ? GameState.text.GetText("fold") : GameState.text.GetText("betChits") + SpacejackGameState.playerLeftBet.ToString(), centreX - SpacejackConstant.MAX_HAND - 3, y);
					if (SpacejackGameState.playerTopBet > 0 || SpacejackGameState.playerTopFold) GeneralDrawUtil.DrawCentreText(SpacejackGameState.playerTopFold ? GameState.text.GetText("fold") : GameState.text.GetText("betChits") + SpacejackGameState.playerTopBet.ToString(), centreX, y - 3 - 4);
					if (SpacejackGameState.playerRightBet > 0 || SpacejackGameState.playerRightFold) GeneralDrawUtil.DrawText(SpacejackGameState.playerRightFold ? GameState.text.GetText("fold") : GameState.text.GetText("betChits") + SpacejackGameState.playerRightBet.ToString(), centreX + SpacejackConstant.MAX_HAND + 2, y);
					if (SpacejackGameState.pot > 0) GeneralDrawUtil.DrawButton("¢" + SpacejackGameState.pot.ToString(), 6, centreX - 2, y);
					if (SpacejackGameState.playerBottomFold) GeneralDrawUtil.DrawCentreText(GameState.text.GetText("fold"), centreX, y + 3 + 3);
					switch (SpacejackGameState.playerBetting)
					{
						case SpacejackConstant.BOTTOM_PLAYER:
							if (SpacejackGameState.playerBottomFold)
							{
								GeneralDrawUtil.DrawCentreText(GameState.text.GetText("fold"), centreX, y + 3 + 2);
							}
							else
							{
								// Controls are hidden while halted, so they vanish during the
								// one-second pause after the player acts.
								if (!SpacejackGameState.halt)
								{
									GeneralDrawUtil.DrawText("↑", centreX + 5, y + 3 + 2, '↑');
									GeneralDrawUtil.DrawText("↓", centreX + 5 + 1, y + 3 + 2, '↓');
									GeneralDrawUtil.DrawCentreText(GameState.text.GetText("betChits") + SpacejackGameState.playerBottomBet.ToString(), centreX, y + 3 + 2);
									GeneralDrawUtil.DrawText(GameState.text.GetText("placeBet"), centreX - 5, y + 3 + 3, 'p');
									GeneralDrawUtil.DrawText(GameState.text.GetText("fold"), centreX - 5, y + 3 + 4, 'f');
								}
							}
							break;
						// During a computer seat's turn, the waiting text is shown instead of
						// controls.
						default:
							GeneralDrawUtil.DrawCentreText(GameState.text.GetText("otherPlayersDrawing"), centreX, y + 3 + 1);
							break;
					}
					break;
				case SpacejackConstant.REVEAL:
					// REVEAL shows every seat's final bet or fold, including the player's, plus
					// the pot as it drains.
					if (SpacejackGameState.playerBottomBet > 0 || SpacejackGameState.playerBottomFold) GeneralDrawUtil.DrawCentreText(SpacejackGameState.playerBottomFold ? GameState.text.GetText("fold") : GameState.text.GetText("betChits") + SpacejackGameState.playerBottomBet.ToString(), centreX, y + 3 + 2);
					if (SpacejackGameState.playerLeftBet > 0 || SpacejackGameState.playerLeftFold) GeneralDrawUtil.DrawRightText(SpacejackGameState.playerLeftFold ? GameState.text.GetText("fold") : GameState.text.GetText("betChits") + SpacejackGameState.playerLeftBet.ToString(), centreX - SpacejackConstant.MAX_HAND - 3, y);
					if (SpacejackGameState.playerTopBet > 0 || SpacejackGameState.playerTopFold) GeneralDrawUtil.DrawCentreText(SpacejackGameState.playerTopFold ? GameState.text.GetText("fold") : GameState.text.GetText("betChits") + SpacejackGameState.playerTopBet.ToString(), centreX, y - 3 - 4);
					if (SpacejackGameState.playerRightBet > 0 || SpacejackGameState.playerRightFold) GeneralDrawUtil.DrawText(SpacejackGameState.playerRightFold ? GameState.text.GetText("fold") : GameState.text.GetText("betChits") + SpacejackGameState.playerRightBet.ToString(), centreX + SpacejackConstant.MAX_HAND + 2, y);
					if (SpacejackGameState.pot > 0) GeneralDrawUtil.DrawButton("¢" + SpacejackGameState.pot.ToString(), 6, centreX - 2, y);
					GeneralDrawUtil.DrawCentreText(GameState.text.GetText("playAgain"), centreX, y - 3 - 2, 'p');
					// The result waits until the halt clears; a playerWon left at NO_PLAYER, as on
					// a tie, falls through to the noWin text.
					if (!SpacejackGameState.halt)
					{
						switch (SpacejackGameState.playerWon)
						{
							case SpacejackConstant.BOTTOM_PLAYER:
								GeneralDrawUtil.DrawCentreText(GameState.text.GetText("youWin"), centreX, y - 2);
								break;
							case SpacejackConstant.LEFT_PLAYER:
								GeneralDrawUtil.DrawCentreText(GameState.text.GetText("leftWin"), centreX, y - 2);
								break;
							case SpacejackConstant.TOP_PLAYER:
								GeneralDrawUtil.DrawCentreText(GameState.text.GetText("topWin"), centreX, y - 2);
								break;
							case SpacejackConstant.RIGHT_PLAYER:
								GeneralDrawUtil.DrawCentreText(GameState.text.GetText("rightWin"), centreX, y - 2);
								break;
							default:
								GeneralDrawUtil.DrawCentreText(GameState.text.GetText("noWin"), centreX, y - 2);
								break;
						}
					}
					break;
			}
			// **************** CHARACTERS ****************
			ImageDrawUtil.DrawCharacterFrame(SpacejackGameState.leftFrame, 2, y);
			ImageDrawUtil.DrawCharacterFrame(SpacejackGameState.topFrame, centreX, 4);
			ImageDrawUtil.DrawCharacterFrame(SpacejackGameState.rightFrame, GameState.screenWidth - 8, y);
			// **************** CARDS ****************
			foreach (Card card in SpacejackGameState.cards)
			{
				// Cards are drawn in deal order, so later cards paint over earlier ones where they
				// overlap; hidden cards show their back, turned according to sideways.
				if (card != null)
				{
					if (card.shown || SpacejackGameState.mode == SpacejackConstant.REVEAL)
					{
						MiniGameDrawUtil.DrawingPlayingCardFront(card.face, card.x, card.y, card.sideways);
					}
					else
					{
						MiniGameDrawUtil.DrawingPlayingCardBack(card.x, card.y, card.sideways);
					}
				}
			}
		}
	}
}
