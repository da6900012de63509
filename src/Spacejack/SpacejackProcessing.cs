/*
 * Runs one frame of a four-seat card game. It moves the round through END, DEAL, DRAW,
 * OTHER_PLAYERS_DRAW, BET and REVEAL, then slides every card one step toward its destination and
 * clears the halt flag a second after the last Halt. DealCard, MoveHand and GetRandomCard build
 * hands in the shared cards array, and Bet and CheckBetsMatch fill the pot and move to REVEAL.
 * Halt pauses the mode logic between actions. The computer seats' totals are cached while they
 * draw and reused by betting and reveal, so OTHER_PLAYERS_DRAW must run first.
 */
using System;

namespace Startron.Spacejack
{
	class SpacejackProcessing
	{
		/// <summary>
		/// Called once per frame; nothing happens, not even card movement, while GameState.keyLock
		/// is set. timeNow is stamped first because every timer below and Halt compare against it.
		/// </summary>
		public static void Process(Input input)
		{
			if (!GameState.keyLock)
			{
				timeNow = ProgramUtil.GetMillis();
				// A halt skips only the mode switch; card movement and the halt timer below still
				// run, which is what lets a halt end.
				if (!SpacejackGameState.halt)
				{
					// **************** PROCESS ****************
					switch (SpacejackGameState.mode)
					{
						case SpacejackConstant.END:
							// The table is reset here, at the start of a round, not when REVEAL
							// ends.
							if (input.dKey)
							{
								MiniGameUtil.ResetSpacejack();
								SpacejackGameState.mode = SpacejackConstant.DEAL;
							}
							break;
						case SpacejackConstant.DEAL:
							// One deal step every 250 ms; with a stale lastDealUpdate the first
							// card goes out at once. Counts 1 to 8 give bottom, left, top and
							// right two cards each in turn, with only bottom's face up.
							if (timeNow >= lastDealUpdate + 250)
							{
								SpacejackGameState.dealCounter++;
								switch (SpacejackGameState.dealCounter)
								{
									case 1:
									case 5:
										DealCard(SpacejackConstant.BOTTOM_PLAYER, true);
										break;
									case 2:
									case 6:
										DealCard(SpacejackConstant.LEFT_PLAYER, false);
										break;
									case 3:
									case 7:
										DealCard(SpacejackConstant.TOP_PLAYER, false);
										break;
									case 4:
										DealCard(SpacejackConstant.RIGHT_PLAYER, false);
										break;
									case 8:
										// The mode switches to DRAW on the eighth step, before
										// that step's card is dealt, so no further deal steps run.
										SpacejackGameState.mode = SpacejackConstant.DRAW;
										DealCard(SpacejackConstant.RIGHT_PLAYER, false);
										break;
								}
								lastDealUpdate = timeNow;
							}
							break;
						case SpacejackConstant.DRAW:
							// The player may keep drawing face-up cards until the hand holds
							// MAX_HAND. The t key ends drawing, and the Halt gives a one-second
							// pause before the computer seats act.
							if (input.dKey && SpacejackGameState.playerBottomLastCard < SpacejackConstant.MAX_HAND)
							{
								DealCard(SpacejackConstant.BOTTOM_PLAYER, true);
							}
							if (input.tKey)
							{
								Halt();
								SpacejackGameState.mode = SpacejackConstant.OTHER_PLAYERS_DRAW;
							}
							break;
						case SpacejackConstant.OTHER_PLAYERS_DRAW:
							if (!SpacejackGameState.halt)
							{
								// Left draws while its best total is below 11 (x + 3 < 21 - 7).
								// Totals are recomputed on each of up to MAX_HAND passes, so a new
								// card counts toward the next check. Every draw calls Halt, which
								// skips top, right and the move to BET on this frame; later seats
								// act only once a frame runs with the halt cleared.
								for (int i = 0; i < SpacejackConstant.MAX_HAND; i++)
								{
									leftTotals = MiniGameUtil.GetTotalsWithAces(SpacejackGameState.playerLeftHand);
									if (MiniGameUtil.GetClosestTotal(leftTotals, SpacejackConstant.GOAL_VALUE) + SpacejackConstant.LEFT_DRAW_COMFORT_ZONE < SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE)
									{
										Halt();
										DealCard(SpacejackConstant.LEFT_PLAYER, true);
									}
								}
							}
							if (!SpacejackGameState.halt)
							{
								for (int i = 0; i < SpacejackConstant.MAX_HAND; i++)
								{
									// Top's threshold works out to a best total below 12: x + 2 <
									// 7 + 5 + 2.
									topTotals = MiniGameUtil.GetTotalsWithAces(SpacejackGameState.playerTopHand);
									if (MiniGameUtil.GetClosestTotal(topTotals, SpacejackConstant.GOAL_VALUE) + SpacejackConstant.TOP_DRAW_COMFORT_ZONE < SpacejackConstant.AVERAGE_VALUE + SpacejackConstant.MAX_HAND + SpacejackConstant.TOP_DRAW_COMFORT_ZONE)
									{
										Halt();
										DealCard(SpacejackConstant.TOP_PLAYER, true);
									}
								}
							}
							if (!SpacejackGameState.halt)
							{
								for (int i = 0; i < SpacejackConstant.MAX_HAND; i++)
								{
									// Right draws while its best total is below 13: x + 1 < 14.
									rightTotals = MiniGameUtil.GetTotalsWithAces(SpacejackGameState.playerRightHand);
									if (MiniGameUtil.GetClosestTotal(rightTotals, SpacejackConstant.GOAL_VALUE) + SpacejackConstant.RIGHT_DRAW_COMFORT_ZONE < SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE)
									{
										Halt();
										DealCard(SpacejackConstant.RIGHT_PLAYER, true);
									}
								}
							}
							// This is reached only on a frame where no seat drew, and that frame
							// recomputed all three cached totals, so BET and REVEAL see the final
							// hands. The player's bet starts at the current highest bet.
							if (!SpacejackGameState.halt)
							{
								SpacejackGameState.playerBottomBet = SpacejackGameState.lastHighestBet;
								SpacejackGameState.mode = SpacejackConstant.BET;
							}
							break;
						case SpacejackConstant.BET:
							switch (SpacejackGameState.playerBetting)
							{
								case SpacejackConstant.BOTTOM_PLAYER:
									if (SpacejackGameState.playerBottomFold)
									{
										SpacejackGameState.playerBetting = SpacejackConstant.LEFT_PLAYER;
									}
									else
									{
										// The player's bet never sits below the highest bet so
										// far. Up raises it by 1 to at most HIGHEST_BET; down
										// lowers it, but not under lastHighestBet.
										if (SpacejackGameState.playerBottomBet < SpacejackGameState.lastHighestBet)
										{
											SpacejackGameState.playerBottomBet = SpacejackGameState.lastHighestBet;
										}
										if (input.iKey || input.upKey)
										{
											if (SpacejackGameState.playerBottomBet < SpacejackConstant.HIGHEST_BET) SpacejackGameState.playerBottomBet++;
										}
										if (input.oKey || input.downKey)
										{
											if (SpacejackGameState.playerBottomBet > SpacejackGameState.lastHighestBet) SpacejackGameState.playerBottomBet--;
										}
										if (input.pKey || input.spaceKey)
										{
											// A bet larger than the chits held only shows a
											// warning and leaves the turn with the player.
											// Otherwise the amount goes into the pot, is taken
											// from chits, and the turn passes left.
											if (SpacejackGameState.playerBottomBet > GameState.chits)
											{
												GameUtil.SetWarning(GameState.text.GetText("noFunds"));
											}
											else
											{
												Halt();
												Bet(SpacejackGameState.playerBottomBet);
												GameState.chits -= SpacejackGameState.playerBottomBet;
												SpacejackGameState.playerBetting = SpacejackConstant.LEFT_PLAYER;
												CheckBetsMatch();
											}
										}
										// Folding passes the turn without betting; since
										// CheckBetsMatch treats a folded bottom seat as matched,
										// the round goes straight to REVEAL.
										if (input.fKey || input.backSpaceKey)
										{
											Halt();
											SpacejackGameState.playerBottomFold = true;
											SpacejackGameState.playerBetting = SpacejackConstant.LEFT_PLAYER;
											CheckBetsMatch();
										}
									}
									break;
								case SpacejackConstant.LEFT_PLAYER:
									// Each computer seat acts on its turn without input, and the
									// Halt after it spaces the turns a second apart. A seat that
									// has already folded just passes the turn.
									if (!SpacejackGameState.playerLeftFold)
									{
										// A seat whose lowest total is over 21 has bust; it folds
										// and turns its cards face up.
										if (MiniGameUtil.GetLowestTotal(leftTotals) > SpacejackConstant.GOAL_VALUE)
										{
											SpacejackGameState.playerLeftFold = true;
											foreach (Card card in SpacejackGameState.playerLeftHand)
											{
												if (card != null) card.shown = true;
											}
										}
										else
										{
											// Example: a best total of 19 is above 21 - 4 = 17, so
											// variableBet = 19 - 14 = 5. With a 1 in 5 chance the
											// seat calls lastHighestBet; otherwise it bets
											// lastHighestBet plus 5 times 1 to 5, a raise of 5 to
											// 25. A total of 17 or less folds.
											int highestLowestTotal = MiniGameUtil.GetClosestTotal(leftTotals, SpacejackConstant.GOAL_VALUE);
											if (highestLowestTotal > SpacejackConstant.GOAL_VALUE - SpacejackConstant.LEFT_BET_COMFORT_ZONE)
											{
												int variableBet = highestLowestTotal - (SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE);
												if (random.Next(variableBet) == 0)
												{
													SpacejackGameState.playerLeftBet = SpacejackGameState.lastHighestBet;
												}
												else
												{
													SpacejackGameState.playerLeftBet = SpacejackGameState.lastHighestBet + (variableBet * (1 + random.Next(variableBet)));
												}
												Bet(SpacejackGameState.playerLeftBet);
											}
											else
											{
												SpacejackGameState.playerLeftFold = true;
											}
										}
										CheckBetsMatch();
									}
									Halt();
									SpacejackGameState.playerBetting = SpacejackConstant.TOP_PLAYER;
									break;
								case SpacejackConstant.TOP_PLAYER:
									if (!SpacejackGameState.playerTopFold)
									{
										if (MiniGameUtil.GetLowestTotal(topTotals) > SpacejackConstant.GOAL_VALUE)
										{
											SpacejackGameState.playerTopFold = true;
											foreach (Card card in SpacejackGameState.playerTopHand)
											{
												if (card != null) card.shown = true;
											}
										}
										else
										{
											// Top bets only on totals above 16, so variableBet
											// here is at least 3; the bet is built the same way as
											// left's.
											int highestLowestTotal = MiniGameUtil.GetClosestTotal(topTotals, SpacejackConstant.GOAL_VALUE);
											if (highestLowestTotal > SpacejackConstant.GOAL_VALUE - SpacejackConstant.TOP_BET_COMFORT_ZONE)
											{
												int variableBet = highestLowestTotal - (SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE);
												if (random.Next(variableBet) == 0)
												{
													SpacejackGameState.playerTopBet = SpacejackGameState.lastHighestBet;
												}
												else
												{
													SpacejackGameState.playerTopBet = SpacejackGameState.lastHighestBet + (variableBet * (1 + random.Next(variableBet)));
												}
												Bet(SpacejackGameState.playerTopBet);
											}
											else
											{
												SpacejackGameState.playerTopFold = true;
											}
										}
										CheckBetsMatch();
									}
									Halt();
									SpacejackGameState.playerBetting = SpacejackConstant.RIGHT_PLAYER;
									break;
								case SpacejackConstant.RIGHT_PLAYER:
									if (!SpacejackGameState.playerRightFold)
									{
										if (MiniGameUtil.GetLowestTotal(rightTotals) > SpacejackConstant.GOAL_VALUE)
										{
											SpacejackGameState.playerRightFold = true;
											foreach (Card card in SpacejackGameState.playerRightHand)
											{
												if (card != null) card.shown = true;
											}
										}
										else
										{
											// Right bets on totals above 15, which gives a
											// variableBet of at least 2.
											int highestLowestTotal = MiniGameUtil.GetClosestTotal(rightTotals, SpacejackConstant.GOAL_VALUE);
											if (highestLowestTotal > SpacejackConstant.GOAL_VALUE - SpacejackConstant.RIGHT_BET_COMFORT_ZONE)
											{
												int variableBet = highestLowestTotal - (SpacejackConstant.GOAL_VALUE - SpacejackConstant.AVERAGE_VALUE);
												if (random.Next(variableBet) == 0)
												{
													SpacejackGameState.playerRightBet = SpacejackGameState.lastHighestBet;
												}
												else
												{
													SpacejackGameState.playerRightBet = SpacejackGameState.lastHighestBet + (variableBet * (1 + random.Next(variableBet)));
												}
												Bet(SpacejackGameState.playerRightBet);
											}
											else
											{
												SpacejackGameState.playerRightFold = true;
											}
										}
										CheckBetsMatch();
									}
									Halt();
									SpacejackGameState.playerBetting = SpacejackConstant.BOTTOM_PLAYER;
									break;
							}
							break;
						// REVEAL runs on every unhalted frame. Each frame resets playerWon,
						// recomputes the winner and takes one chit from the pot, so the pot drains
						// by one per frame. Only a bottom win adds those chits to GameState.chits;
						// a computer win just empties the pot.
						case SpacejackConstant.REVEAL:
							int bottomTotal = MiniGameUtil.GetClosestTotal(MiniGameUtil.GetTotalsWithAces(SpacejackGameState.playerBottomHand), SpacejackConstant.GOAL_VALUE);
							// A folded or busted seat counts as 0, so any live hand beats it. A tie
							// leaves playerWon at NO_PLAYER.
							if (SpacejackGameState.playerBottomFold || bottomTotal > SpacejackConstant.GOAL_VALUE) bottomTotal = 0;
							int leftTotal = MiniGameUtil.GetClosestTotal(leftTotals, SpacejackConstant.GOAL_VALUE);
							if (SpacejackGameState.playerLeftFold || leftTotal > SpacejackConstant.GOAL_VALUE) leftTotal = 0;
							int topTotal = MiniGameUtil.GetClosestTotal(topTotals, SpacejackConstant.GOAL_VALUE);
							if (SpacejackGameState.playerTopFold || topTotal > SpacejackConstant.GOAL_VALUE) topTotal = 0;
							int rightTotal = MiniGameUtil.GetClosestTotal(rightTotals, SpacejackConstant.GOAL_VALUE);
							if (SpacejackGameState.playerRightFold || rightTotal > SpacejackConstant.GOAL_VALUE) rightTotal = 0;
							SpacejackGameState.playerWon = SpacejackConstant.NO_PLAYER;
							// Example: bottom 20, left 18, top folded (0), right bust (0). Only
							// bottom beats all three, so a pot of 40 moves into chits over 40
							// frames.
							if (!SpacejackGameState.playerBottomFold && SpacejackGameState.playerWon == SpacejackConstant.NO_PLAYER && bottomTotal > leftTotal && bottomTotal > topTotal && bottomTotal > rightTotal)
							{
								if (SpacejackGameState.pot > 0)
								{
									SpacejackGameState.pot--;
									GameState.chits++;
								}
								SpacejackGameState.playerWon = SpacejackConstant.BOTTOM_PLAYER;
							}
							if (!SpacejackGameState.playerLeftFold && SpacejackGameState.playerWon == SpacejackConstant.NO_PLAYER && leftTotal > bottomTotal && leftTotal > topTotal && leftTotal > rightTotal)
							{
								if (SpacejackGameState.pot > 0)
								{
									SpacejackGameState.pot--;
								}
								SpacejackGameState.playerWon = SpacejackConstant.LEFT_PLAYER;
							}
							if (!SpacejackGameState.playerTopFold && SpacejackGameState.playerWon == SpacejackConstant.NO_PLAYER && topTotal > bottomTotal && topTotal > leftTotal && topTotal > rightTotal)
							{
								if (SpacejackGameState.pot > 0)
								{
									SpacejackGameState.pot--;
								}
								SpacejackGameState.playerWon = SpacejackConstant.TOP_PLAYER;
							}
							if (!SpacejackGameState.playerRightFold && SpacejackGameState.playerWon == SpacejackConstant.NO_PLAYER && rightTotal > bottomTotal && rightTotal > topTotal && rightTotal > leftTotal)
							{
								if (SpacejackGameState.pot > 0)
								{
									SpacejackGameState.pot--;
								}
								SpacejackGameState.playerWon = SpacejackConstant.RIGHT_PLAYER;
							}
							// lastPot holds the pot as it was when CheckBetsMatch entered REVEAL,
							// so this check is unaffected by the pot draining above.
							if (SpacejackGameState.playerWon != SpacejackConstant.NO_PLAYER && (SpacejackGameState.lastPot >= 5000))
							{
								GameState.headline = GameState.text.GetText("eventGamble");
							}
							// The p key clears the table: every card is hidden, laid flat and sent
							// back to the deck at (midScreenX, 24), and the next round starts from
							// END.
							if (input.pKey)
							{
								foreach (Card card in SpacejackGameState.cards)
								{
									if (card != null)
									{
										card.shown = false;
										card.sideways = false;
										card.destinationX = GameState.midScreenX;
										card.destinationY = 24;
									}
								}
								SpacejackGameState.mode = SpacejackConstant.END;
							}
							break;
					}
				}
				// **************** CARD MOVEMENT ****************
				if (timeNow >= lastVerticalMoveUpdate + 20)
				{
					// Every 20 ms each card moves one row toward destinationY, while the
					// horizontal pass below steps every 7 ms, so cards slide sideways about three
					// times faster. A card at its target stays put because neither comparison
					// holds.
					foreach (Card card in SpacejackGameState.cards)
					{
						if (card != null)
						{
							if (card.destinationY < card.y)
							{
								card.y--;
							}
							if (card.destinationY > card.y)
							{
								card.y++;
							}
						}
					}
					lastVerticalMoveUpdate = timeNow;
				}
				// Each check moves a card one unit whatever the elapsed time, so a slow frame rate
				// slows card travel instead of making cards jump.
				if (timeNow >= lastHorizontalMoveUpdate + 7)
				{
					foreach (Card card in SpacejackGameState.cards)
					{
						if (card != null)
						{
							if (card.destinationX < card.x)
							{
								card.x--;
							}
							if (card.destinationX > card.x)
							{
								card.x++;
							}
						}
					}
					lastHorizontalMoveUpdate = timeNow;
				}
				// **************** HALTS ****************
				if (timeNow >= lastHaltUpdate + 1000)
				{
					// Clears the halt once 1000 ms have passed since Halt stamped lastHaltUpdate.
					// When not halted this re-stamps every second, which does no harm because Halt
					// stamps afresh.
					SpacejackGameState.halt = false;
					lastHaltUpdate = timeNow;
				}
			}
		}

		/// <summary>
		/// Moves to REVEAL once every computer seat has folded or bet exactly what bottom bet, or
		/// at once if bottom folded, and records the pot at that moment in lastPot. Example: bottom
		/// 10, left 10, top folded and right 10 goes to REVEAL; with right at 15 it does not.
		/// </summary>
		private static void CheckBetsMatch()
		{
			if (SpacejackGameState.playerBottomBet == SpacejackGameState.playerLeftBet || SpacejackGameState.playerLeftFold || SpacejackGameState.playerBottomFold)
			{
				if (SpacejackGameState.playerBottomBet == SpacejackGameState.playerTopBet || SpacejackGameState.playerTopFold || SpacejackGameState.playerBottomFold)
				{
					if (SpacejackGameState.playerBottomBet == SpacejackGameState.playerRightBet || SpacejackGameState.playerRightFold || SpacejackGameState.playerBottomFold)
					{
						SpacejackGameState.mode = SpacejackConstant.REVEAL;
						SpacejackGameState.lastPot = SpacejackGameState.pot;
					}
				}
			}
		}
		/// <summary>
		/// Sets the halt and restarts its one-second timer from timeNow, so it relies on Process
		/// having set timeNow this frame.
		/// </summary>
		private static void Halt()
		{
			SpacejackGameState.halt = true;
			lastHaltUpdate = timeNow;
		}
		/// <summary>
		/// Shifts the seat's existing cards aside, then creates a card at the deck (midScreenX, 24)
		/// heading for that seat's fixed slot. It stores the card at cards[lastCard] and at the
		/// next index of the seat's hand. lastCard advances even when that slot is already filled
		/// and no card is made.
		/// </summary>
		private static void DealCard(byte player, bool shown)
		{
			MoveHand(player);
			switch (player)
			{
				case SpacejackConstant.BOTTOM_PLAYER:
					if (SpacejackGameState.cards[SpacejackGameState.lastCard] == null)
					{
						// Bottom's slot is 20 left of centre on row 36; MoveHand has already
						// pushed the older cards 11 to the right.
						Card card = new Card(GetRandomCard(), shown, GameState.midScreenX, 24, GameState.midScreenX - 20, 36, false);
						SpacejackGameState.cards[SpacejackGameState.lastCard] = card;
						SpacejackGameState.playerBottomHand[SpacejackGameState.playerBottomLastCard] = card;
						SpacejackGameState.playerBottomLastCard++;
					}
					break;
				case SpacejackConstant.LEFT_PLAYER:
					if (SpacejackGameState.cards[SpacejackGameState.lastCard] == null)
					{
						// Left and right seats get sideways cards that stack vertically. Faces 0,
						// 13, 26 and 39, one in every 13, make the seat fidget.
						Card card = new Card(GetRandomCard(), shown, GameState.midScreenX, 24, 17, 13, true);
						SpacejackGameState.cards[SpacejackGameState.lastCard] = card;
						SpacejackGameState.playerLeftHand[SpacejackGameState.playerLeftLastCard] = card;
						SpacejackGameState.playerLeftLastCard++;
						if (card.face == 0 || card.face == 13 || card.face == 26 || card.face == 39)
						{
							MiniGameUtil.Fidget(SpacejackConstant.LEFT_PLAYER);
						}
					}
					break;
				case SpacejackConstant.TOP_PLAYER:
					if (SpacejackGameState.cards[SpacejackGameState.lastCard] == null)
					{
						Card card = new Card(GetRandomCard(), shown, GameState.midScreenX, 24, GameState.midScreenX + 20, 13, false);
						SpacejackGameState.cards[SpacejackGameState.lastCard] = card;
						SpacejackGameState.playerTopHand[SpacejackGameState.playerTopLastCard] = card;
						SpacejackGameState.playerTopLastCard++;
						if (card.face == 0 || card.face == 13 || card.face == 26 || card.face == 39)
						{
							MiniGameUtil.Fidget(SpacejackConstant.TOP_PLAYER);
						}
					}
					break;
				case SpacejackConstant.RIGHT_PLAYER:
					if (SpacejackGameState.cards[SpacejackGameState.lastCard] == null)
					{
						Card card = new Card(GetRandomCard(), shown, GameState.midScreenX, 24, GameState.screenWidth - 17, 35, true);
						SpacejackGameState.cards[SpacejackGameState.lastCard] = card;
						SpacejackGameState.playerRightHand[SpacejackGameState.playerRightLastCard] = card;
						SpacejackGameState.playerRightLastCard++;
						if (card.face == 0 || card.face == 13 || card.face == 26 || card.face == 39)
						{
							MiniGameUtil.Fidget(SpacejackConstant.RIGHT_PLAYER);
						}
					}
					break;
			}
			SpacejackGameState.lastCard++;
		}
		/// <summary>
		/// Makes room for a new card: bottom's cards shift 11 right, top's 11 left, left's 6 down
		/// and right's 6 up, so each hand fans out from its fixed slot as cards arrive.
		/// </summary>
		private static void MoveHand(byte player)
		{
			switch (player)
			{
				case SpacejackConstant.BOTTOM_PLAYER:
					foreach (Card card in SpacejackGameState.playerBottomHand)
					{
						if (card != null) card.destinationX += 11;
					}
					break;
				case SpacejackConstant.LEFT_PLAYER:
					foreach (Card card in SpacejackGameState.playerLeftHand)
					{
						if (card != null) card.destinationY += 6;
					}
					break;
				case SpacejackConstant.TOP_PLAYER:
					foreach (Card card in SpacejackGameState.playerTopHand)
					{
						if (card != null) card.destinationX -= 11;
					}
					break;
				case SpacejackConstant.RIGHT_PLAYER:
					foreach (Card card in SpacejackGameState.playerRightHand)
					{
						if (card != null) card.destinationY -= 6;
					}
					break;
			}
		}
		/// <summary>
		/// Draws indexes 0 to 51 at random until it hits one not yet flagged in cardsInPlay. It
		/// then flags that index, so the face is not dealt again while the flag stays set.
		/// </summary>
		private static byte GetRandomCard()
		{
			byte card = (byte)random.Next(52);
			while (SpacejackGameState.cardsInPlay[card])
			{
				card = (byte)random.Next(52);
			}
			SpacejackGameState.cardsInPlay[card] = true;
			return card;
		}
		/// <summary>
		/// The amount is the seat's whole bet, not just a raise, and it becomes the level every
		/// later bet must reach. For the player, the caller also takes it from chits.
		/// </summary>
		private static void Bet(int amount)
		{
			SpacejackGameState.pot += amount;
			SpacejackGameState.lastHighestBet = amount;
		}

		// **************** VARIABLES ****************
		private static int[] leftTotals;
		/// <summary>
		/// Together with leftTotals above, these are filled in OTHER_PLAYERS_DRAW and read by BET
		/// and REVEAL, so they hold this round's hands only after that mode has run.
		/// </summary>
		private static int[] topTotals;
		private static int[] rightTotals;

		/// <summary>
		/// Millisecond timestamps: timeNow is set at the top of each Process call, and the others
		/// record when each timer last fired.
		/// </summary>
		private static long timeNow;
		private static long lastDealUpdate;
		private static long lastVerticalMoveUpdate;
		private static long lastHorizontalMoveUpdate;
		private static long lastHaltUpdate;

		/// <summary>
		/// One Random, created once in the static constructor, shared by card drawing and computer
		/// betting.
		/// </summary>
		private static readonly Random random;
		static SpacejackProcessing()
		{
			random = new Random();
		}
	}
}
