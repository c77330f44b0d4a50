/*
 * Settles and displays one finished hand. ShowHandlerDialog passes the hand's mode, fleks, tricks
 * and players to MakeReport. MakeReport copies them into fields that the scoring helpers (Got7,
 * GetDefencePoints, Get100Points and the rest) read. It then prices the game and the seven, writes
 * the bill text, moves the three players' balances in the application settings and updates the
 * statistics list, all before the dialog appears. The Continue and Cancel buttons set Result to 0
 * or 1 and hide the dialog, and the caller receives true only for Continue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Marias.Game;

namespace Marias.App
{
	/// <summary>
	/// Interaction logic for BillControl.xaml
	/// </summary>
	public partial class BillControl : UserControl, IHandlerDialog, IScaledDialog
	{
		private bool _hideRequest = false;
		public bool HideRequest
		{
			get { return _hideRequest; }
			set { _hideRequest = value; }
		}
		
		private int _result = 0;
		public int Result
		{
			get { return _result; }
			set { _result = value; }
		}

		private TWaves waves;
		
		public TWaves Waves
		{
			get { return waves; }
			set { waves = value; }
		}

		/// <summary>
		/// Copies of MakeReport's arguments that the helper methods read, so they hold meaningful
		/// values only after MakeReport has stored them.
		/// </summary>
		private TGameMode FMode;
		private int FTrumps;
		private int FBuyer;
		private TGameFlek FFlek;
		private TTricks FTricks;
		private TPlayers FPlayers;
		private bool FCaught;
		private bool FSkipped;
		private bool FCascade;
		private bool Hearts;
		private decimal FTotal;
		/// <summary>
		/// Net amount for player 1: twice FTotal when player 1 is the buyer, otherwise the negated
		/// FTotal.
		/// </summary>
		private decimal MyTotal;
		private string FLine;
		private bool FGotGame;
		/// <summary>
		/// The two defenders, taken as the first and second players after the buyer in Global.Next
		/// order.
		/// </summary>
		private int D1;
		private int D2;
		private int PtsAttack;
		private int PtsDefence;
		private bool GotSeven;
		private bool QuietSeven;
		private bool KilledQuietSeven;
		private bool QuietSevenA;
		private bool KilledQuietSevenA;
		/// <summary>
		/// Both prices are signed from the buyer's side: positive means the buyer is paid.
		/// </summary>
		private decimal FPriceOfGame;
		private decimal FPriceOfSeven;
		private MainWindow _mainWindow;
		private UIElement _parent;
		
		public ScaleTransform ScaleTransform
		{
			get { return grid.RenderTransform as ScaleTransform; }
		}
		
		public BillControl()
		{
			this.InitializeComponent();
		}
		
		/// <summary>
		/// The report is computed, and balances and statistics are changed, before the dialog
		/// opens, so cancelling does not undo them. The parent and main window are kept for the
		/// History button.
		/// </summary>
		public bool ShowHandlerDialog( UIElement parent
			, MainWindow mainWindow
			, TGameMode mode
			, int trumpSuit
			, int buyer
			, TGameFlek flek
			, TTricks tricks
			, TPlayers players
			, List<PlayerStats> stats
			, bool isCaught
			, bool isSkipped
			, bool isCascade
		)
		{
			_parent = parent;
			_mainWindow = mainWindow;
			MakeReport( mode, trumpSuit, buyer, flek, tricks, players, stats, isCaught, isSkipped, isCascade);
			int n = DialogHelper.ShowHandlerDialog(parent, this, 355, 285);
			return n == 0;
		}

		private void btnContinue_Click(object sender, RoutedEventArgs e)
		{
			_result = 0;
			DialogHelper.HideHandlerDialog(this);
		}
		
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			_result = 1;
			DialogHelper.HideHandlerDialog(this);
		}
		
		private void btnHistory_Click(object sender, RoutedEventArgs e)
		{
			// Opens the history dialog over the same parent and then disables that parent.
			_mainWindow.historyForm.ShowHandlerDialog(_parent);
			_parent.IsEnabled = false;
		}

		


		/// <summary>
		/// Returns 1, -1 or 0 according to the sign of ax.
		/// </summary>
		int Signum(double ax)
		{
			if (ax > 0) return 1; 
			if (ax < 0) return -1; 
			return 0; 
		}
		
		void MyInc(ref double v1, double v2)
		{
			v1 = v1 + v2;
		}
		
		void MyInc(ref int v1, int v2)
		{
			v1 = v1 + v2;
		}
  
		/// <summary>
		/// Returns 2 raised to AFlek (AFlek 3 gives 8; zero or negative gives 1). The value is
		/// built in the Result property, so Result holds it afterwards.
		/// </summary>
		public int Multiplier(int AFlek)
		{
			Result = 1;
    
			for (int c = 1; c <= AFlek; c++) 
				Result *= 2;
			return Result;
		}
  
		/// <summary>
		/// Doubles FPriceOfGame once for every 10 points from ALimit up to APts; e.g. APts 120
		/// with limit 100 gives ×8. APts is a copy, so the caller's value is untouched.
		/// </summary>
		public void MultiCheck(int APts, int ALimit)
		{
			while (APts >= ALimit) 
			{    
				FPriceOfGame *= 2;
				APts -= 10;
			}
		}
  
		/// <summary>
		/// Gives true at once for the buyer in a cascade when the buyer holds the trump card of
		/// value index 1. Otherwise it looks at trick 10 and is true only when APlayer played that
		/// card there and also took the trick.
		/// </summary>
		public bool Got7(int APlayer)
		{
			if (APlayer == FBuyer)
				if (FCascade)
					if (FPlayers[FBuyer].Got(Global.CardI(FTrumps, 1))) 
						return true;
      
			bool result;
			TTrick t = FTricks.GetTrick(10);
			int move = t.GetMove(APlayer);
			if (t.Holder == APlayer && Global.SuitI(move) == FTrumps && Global.ValueI(move) == 1) result = true; else result = false;
			return result;
		}
  
		/// <summary>
		/// Trick 10 must exist. True when APlayer played the trump card of value index 1 in it but
		/// someone else took the trick.
		/// </summary>
		public bool GotKilled7(int APlayer)
		{
			bool result = false;
    
			if (FTricks.Count < 10) return false;
      
			TTrick t = FTricks.GetTrick(10);
			int move = t.GetMove(APlayer);
			if (Global.SuitI(move) == FTrumps && Global.ValueI(move) == 1)
				if (t.Holder != APlayer) 
					result = true;
      
			return result;
		}
		
		/// <summary>
		/// Trick points of the two players who follow the buyer; their calls are counted separately
		/// in GetDefenceCalls.
		/// </summary>
		public int GetDefencePoints()
		{
			return FTricks.GetPoints(Global.Next(FBuyer)) 
				 + FTricks.GetPoints(Global.Next(Global.Next(FBuyer)));
		}

		public int GetDefenceCalls()
		{
			return FPlayers[Global.Next(FBuyer)].Calls 
				 + FPlayers[Global.Next(Global.Next(FBuyer))].Calls;
		}

		public int GetPoints(int APlayer)
		{
			return FTricks.GetPoints(APlayer) + FPlayers[APlayer].Calls;
		}

		/// <summary>
		/// The buyer's trick points are taken as 90 minus the defence's. Calls count as 40 for a
		/// trump call or 20 for any other, and once that would reach 100 the buyer's real call
		/// total is used instead. Example: defence 20, trump call, Calls 60 gives 70+40=110, so the
		/// result is 70+60=130.
		/// </summary>
		public int Get100Points(int ABuyer)
		{
			int result = 90 - GetDefencePoints();
      
			int callPoints = 0;
			if (FPlayers[ABuyer].TrumpCall) 
				callPoints = 40; 
			else 
			{
				if (FPlayers[ABuyer].Calls > 0) 
					callPoints = 20;
			}
      
			if ((result + callPoints) >= 100) 
				callPoints = FPlayers[ABuyer].Calls;
			result += callPoints;
      
			return result;
		}
  
		/// <summary>
		/// The same rule as Get100Points, applied to both defenders together: their trick points,
		/// plus 40 or 20 for calls, replaced by their real combined calls once the sum reaches 100.
		/// </summary>
		public int GetA100Points()
		{
			int result = 0;
			result += FTricks.GetPoints(D1);
			result += FTricks.GetPoints(D2);
			int callPoints = 0;
			if (FPlayers[D1].TrumpCall || FPlayers[D2].TrumpCall) 
				callPoints = 40; 
			else 
			{
				if (FPlayers[D1].Calls > 0 || FPlayers[D2].Calls>0) 
					callPoints = 20;
			}
      
			if ((result + callPoints) >= 100) 
				callPoints = FPlayers[D1].Calls + FPlayers[D2].Calls;
			result += callPoints;
			return result;
		}

		/// <summary>
		/// Must store every argument before scoring starts, because Got7, GetDefencePoints and the
		/// point helpers read these fields, and D1/D2 are needed by GetA100Points.
		/// </summary>
		public void MakeReport(TGameMode AMode, int ATrumps, int ABuyer, TGameFlek AFlek, TTricks ATricks, TPlayers APlayers, List<PlayerStats> stats, bool ACaught, bool ASkipped, bool ACascade)
		{
			FMode = AMode;
			FTrumps = ATrumps;
			FBuyer = ABuyer;
			FFlek = AFlek;
			FTricks = ATricks;
			FPlayers = APlayers;
			FCaught = ACaught;
			FSkipped = ASkipped;
			FCascade = ACascade;
    
			Hearts = false;
			FTotal = 0;
			MyTotal = 0;
			FGotGame = false;
    
			//Attacker index = ABuyer
			D1 = Global.Next(ABuyer);
			D2 = Global.Next(Global.Next(ABuyer));
			PtsAttack = 0;
			PtsDefence = 0;
			GotSeven = false;
			QuietSeven = false;
			KilledQuietSeven = false;
			QuietSevenA = false;
			KilledQuietSevenA = false;
			FPriceOfGame = 0;
			FPriceOfSeven = 0;
			// A skipped hand is not played out: a pay offer books the game lost at double price,
			// otherwise won at single price. A seven adds a won seven but counts the game lost once
			// it was fleked.
			if (FSkipped)
			{
				// FGotGame and the price are set before the seven branch, which can turn the game
				// into a loss after it has been fleked.
				FGotGame = !AMode.PayOffer;
				if ( AMode.PayOffer)
					FPriceOfGame = 2;
				else
					FPriceOfGame = 1;
				if (AMode.Number == GameMode.gm7)
				{
					FPriceOfSeven = (decimal)Marias.App.Properties.Settings.Default.Price7;
					GotSeven = true;
					if (AFlek.Game > 0) FGotGame = false;
				}
				if (!FGotGame) 
					FPriceOfGame = -FPriceOfGame;
			}
			else
			{
				// Good games score on points. In an ordinary game the attack gets 90 minus defence
				// trick points plus the buyer's calls, and the defence adds its calls. A tie is
				// lost: 45 to 45 gives FGotGame false.
				if (AMode.IsGood)
				{
					FPriceOfGame = 1;
					if (!AMode.A100)
					{
						PtsDefence = GetDefencePoints();
						PtsAttack = 90 - PtsDefence + FPlayers[FBuyer].Calls;
						PtsDefence += GetDefenceCalls();
						FGotGame = PtsAttack > PtsDefence;
					}
					else
					{
						// A hundred against the buyer starts negative, since the buyer pays if the
						// defenders make it. PtsDefence here holds the buyer's own points.
						// Reaching 100 doubles from 110, and otherwise the buyer's points double
						// from 40.
						FPriceOfGame = -FPriceOfGame * (decimal)Marias.App.Properties.Settings.Default.Price100;
						PtsAttack = GetA100Points();
						PtsDefence = GetPoints(FBuyer);
						FGotGame = PtsAttack >= 100;
						if (FGotGame) 
							MultiCheck(PtsAttack, 110); else MultiCheck(PtsDefence, 40);
					}
					if (AMode.G100)
					{
						// The buyer's hundred is priced at Price100 and succeeds at 100 or more;
						// MultiCheck then doubles once per 10 from 110.
						FPriceOfGame = FPriceOfGame * (decimal)Marias.App.Properties.Settings.Default.Price100;
						PtsAttack = Get100Points(FBuyer);
						FGotGame = PtsAttack >= 100;
						if (FGotGame) 
							MultiCheck(PtsAttack, 110); else MultiCheck(PtsDefence, 40);
					}
					if (!AMode.G100 && !AMode.A100)
					{
						// Without a hundred, each side's points double the price once per 10 from
						// 100, so attack 110 gives ×4.
						MultiCheck(PtsAttack, 100);
						MultiCheck(PtsDefence, 100);
					}
					// The sign flips when the game was lost, which turns a defenders' failed
					// hundred into a positive amount for the buyer.
					if (!FGotGame) FPriceOfGame = -FPriceOfGame;

					if (AMode.G7)
					{
						FPriceOfSeven = (decimal)Marias.App.Properties.Settings.Default.Price7;
						GotSeven = Got7(FBuyer);
						if (!GotSeven) 
							FPriceOfSeven = -FPriceOfSeven;
					}
					if (AMode.A7)
					{
						// A seven against the buyer starts negative for the buyer and becomes
						// positive if the defender who announced it (A7Buyer) fails to win it.
						FPriceOfSeven = (decimal)(-Marias.App.Properties.Settings.Default.Price7);
						GotSeven = Got7(AMode.A7Buyer);
						if (!GotSeven) 
							FPriceOfSeven = -FPriceOfSeven;
					}
					if (!AMode.G7 && !AMode.A7)
					{
						// These checks run in sequence and each match overwrites FPriceOfSeven,
						// so when more than one flag is set the last one decides the price and the
						// buyer's own seven outranks a defender's.
						if ((Got7(Global.Next(FBuyer)) || Got7(Global.Next(Global.Next(FBuyer)))))
						{
							QuietSevenA = true;
							FPriceOfSeven = (decimal)(-Marias.App.Properties.Settings.Default.PriceQuiet7);
						}
						if ((GotKilled7(Global.Next(FBuyer)) || GotKilled7(Global.Next(Global.Next(FBuyer)))))
						{
							KilledQuietSevenA = true;
							FPriceOfSeven = (decimal)Marias.App.Properties.Settings.Default.PriceQuiet7;
						}
						if (Got7(FBuyer))
						{
							QuietSeven = true;
							FPriceOfSeven = (decimal)Marias.App.Properties.Settings.Default.PriceQuiet7;
						}
						if (GotKilled7(FBuyer))
						{
							KilledQuietSeven = true;
							FPriceOfSeven = (decimal)(-Marias.App.Properties.Settings.Default.PriceQuiet7);
						}
					}

				}
				else
				{
					// Betl and durch take their price from the settings; a caught buyer loses it.
					// Neither mode leaves the price at 0.
					if (AMode.Betl)
						FPriceOfGame = (decimal)Marias.App.Properties.Settings.Default.PriceBetl;
					if (AMode.Durch)
						FPriceOfGame = (decimal)Marias.App.Properties.Settings.Default.PriceDurch;
					if (ACaught) 
						FPriceOfGame = -FPriceOfGame;
					FGotGame = !ACaught;
				}
			}
    
			// Both parts are scaled by PriceBase and doubled once per flek of their own kind.
			// Example: game price 1, base 2, two game fleks gives 1×2×4=8.
			FPriceOfGame = FPriceOfGame * (decimal)Marias.App.Properties.Settings.Default.PriceBase;
			FPriceOfGame = FPriceOfGame * Multiplier(AFlek.Game);
			FPriceOfSeven = FPriceOfSeven * (decimal)Marias.App.Properties.Settings.Default.PriceBase;
			FPriceOfSeven = FPriceOfSeven * Multiplier(AFlek.Seven);
			FTotal = FPriceOfGame + FPriceOfSeven;
			// Hearts as trumps in a good game doubles the whole total, seven included, and this
			// applies to skipped hands as well.
			Hearts = AMode.IsGood && ATrumps == 1;
			if (Hearts) FTotal *= 2;
    
			txtBill.Text = string.Empty;
    
			if (FSkipped)
			{
				// Only a game or a seven adds a line for a skipped hand.
				switch (AMode.Number)
				{
					case GameMode.gmGame:
						if (AMode.PayOffer)
							txtBill.Text += "\nZaplacená hra";
						else txtBill.Text += "\nNefleknutá hra";
						break;
					case GameMode.gm7:
						if (AFlek.Game == 1) txtBill.Text += "\nHlášená sedma, 1x flek na hru";
							else
								txtBill.Text += "\nNefleknutá sedma";
						break;
				}
			}
			else
			{
				// Each else pairs with the nearest open if, which gives the ordinary game, the
				// hundred, and then the betl/durch block.
				if (AMode.IsGood) 
					if (!AMode.A100 && !AMode.G100) 
						if (FGotGame) FLine = "Vyhraná hra"; 
					else FLine = "Prohraná hra"; 
				else if (FGotGame) FLine = "Vyhraná kilo";
					else FLine = "Prohrané kilo";
				else
				{
					if (AMode.Betl) if (FGotGame) FLine = "Vyhraný betl"; 
							else FLine = "Prohraná betl";
					if (AMode.Durch)
						if (FGotGame) FLine = "Vyhraný durch"; 
							else FLine = "Prohraný durch";
				}
								
				if (AMode.IsGood) 
					FLine = FLine + " (" + PtsAttack + ":" + PtsDefence + ")";
				if (AFlek.Game > 0) 
					FLine = FLine + ", " + AFlek.Game + "x flek";
				
				// A hundred against is shown with the sign flipped, from the defenders' side.
				if (AMode.A100)
					FLine = FLine + ": " + (-FPriceOfGame).ToString("N");
				else
					FLine = FLine + ": " + FPriceOfGame.ToString("N");
				txtBill.Text += "\n" + FLine;
				if (AMode.G7)
				{
					if (GotSeven) 
						FLine = "Vyhraná sedma";
					else FLine = "Prohraná sedma";
					if (AFlek.Seven > 0) FLine += ", " + AFlek.Seven + "x flek";
					FLine = FLine + ": " + FPriceOfSeven.ToString("N");
					txtBill.Text += "\n" + FLine;
				}
				
				if ( AMode.A7 )
				{
					if (GotSeven) 
						FLine = "Vyhraná sedma proti";
					else 
						FLine = "Prohraná sedma proti";
					
					if (AFlek.Seven > 0) FLine = FLine + ", " + AFlek.Seven + "x flek";
					// A seven against is likewise shown negated, from the side of the defender who
					// announced it.
					FLine = FLine + ": " + (-FPriceOfSeven);
					txtBill.Text += "\n" + FLine;
				}
				
				// All quiet-seven lines show the same FPriceOfSeven, which holds the value set by
				// the last matching check.
				if (QuietSeven)
					txtBill.Text += "\nTichá sedma: " + FPriceOfSeven.ToString("N");
				if (KilledQuietSeven)
					txtBill.Text += "\nZabitá tichá sedma: " + FPriceOfSeven.ToString("N");
				if (QuietSevenA)
					txtBill.Text += "\nTichá sedma proti: " + FPriceOfSeven.ToString("N");
				if (KilledQuietSevenA)
					txtBill.Text += "\nZabitá tichá sedma proti: " + FPriceOfSeven.ToString("N");
			}
    
			if (Hearts) txtBill.Text += "\nČervené jsou dražší.";
    
			txtBill.Text += "\n-------------------------------------";
    
			MyTotal = 0;
			if ((FTotal) == 0) txtBill.Text += "\nJe to zadarmo.";
			else
			{
				// Player 1 is the one addressed by the bill. Example: FTotal 3 with buyer 2 gives
				// MyTotal -3, so player 1 loses 3.
				if (FBuyer == 1) MyTotal = FTotal * 2;
					else MyTotal = -FTotal;
				if (MyTotal < 0) txtBill.Text += "\n" + string.Format("Přišel jsi o {0:N}", Math.Abs(MyTotal)); 
				else txtBill.Text += "\n" + string.Format("Získal jsi {0:N}", Math.Abs(MyTotal));
			}
			
			// The buyer gains twice FTotal and each other player pays FTotal, so the three
			// balances sum to zero. A buyer outside 1 to 3 changes nothing.
			switch (FBuyer)
			{
				case 1: 
					Marias.App.Properties.Settings.Default.Player1Balance += 2 * FTotal;
					Marias.App.Properties.Settings.Default.Player2Balance -= FTotal;
					Marias.App.Properties.Settings.Default.Player3Balance -= FTotal;
					break;
				case 2: 
					Marias.App.Properties.Settings.Default.Player2Balance += 2 * FTotal;
					Marias.App.Properties.Settings.Default.Player3Balance -= FTotal;
					Marias.App.Properties.Settings.Default.Player1Balance -= FTotal;
					break;
				case 3: 
					Marias.App.Properties.Settings.Default.Player3Balance += 2 * FTotal;
					Marias.App.Properties.Settings.Default.Player1Balance -= FTotal;
					Marias.App.Properties.Settings.Default.Player2Balance -= FTotal;
					break;
			}

			// Statistics
			int GameType = AMode.Number - 1;
			// Contracts announced by the defence are not counted as the buyer's attack. A zero
			// total counts as a loss.
			if (!AMode.A100 && !AMode.A7) // Attacker statistics
			{
				PlayerStats p = stats[FBuyer-1];
				if (FTotal > 0) 
					p.Attack[GameType].Wins++; 
				else
					p.Attack[GameType].Losses++; 
			}
			// The first defender to flek the game wins their defence when the buyer's total is
			// zero or below.
			if (FFlek.Game > 0) // Game first defender
			{
				PlayerStats p = stats[FFlek.GameFirst-1];
				if (FTotal > 0) 
					p.Defence[GameType].Losses++; 
				else
					p.Defence[GameType].Wins++; 
			}
			if (FFlek.Seven > 0)
				if (FFlek.Game == 0 || FFlek.Game > 0 && FFlek.GameFirst != FFlek.SevenFirst)
				{
					PlayerStats p = stats[FFlek.SevenFirst-1]; // Seven first defender
					if (FTotal > 0) 
						p.Defence[GameType].Losses++; 
					else  
						p.Defence[GameType].Wins++; 
				}
			// The Money arrays use their own index: 3 for both contracts against, 1 for seven
			// against, 2 for hundred against, and otherwise the mode index stays.
			if (AMode.A7 && AMode.A100) GameType = 3;
			if (AMode.A7 && !AMode.A100) GameType = 1;
			if (!AMode.A7 && AMode.A100) GameType = 2;
			int player2 = Global.Next(FBuyer);
			int player3 = Global.Next(player2);
			if (FTotal > 0)
			{
				// Money keeps unsigned amounts; the sign of FTotal picks the column.
				stats[FBuyer-1].Money[GameType].Wins        += Math.Abs(2 * FTotal);
				stats[player2-1].Money[GameType].Losses += Math.Abs(FTotal);
				stats[player3-1].Money[GameType].Losses += Math.Abs(FTotal);
			}
			else
			{
				stats[FBuyer-1].Money[GameType].Losses      += Math.Abs(2 * FTotal);
				stats[player2-1].Money[GameType].Wins   += Math.Abs(FTotal);
				stats[player3-1].Money[GameType].Wins   += Math.Abs(FTotal);
			}
			
			// Refreshes the main window's balance display after the settings balances have
			// changed.
			_mainWindow.UpdateBalances();
		}
	}
}
