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

		private TGameMode F_AMode;
		private int F_ATrumps;
		private int F_ABuyer;
		private TGameFlek F_AFlek;
		private TTricks F_ATricks;
		private TPlayers F_APlayers;
		private bool F_ACaught;
		private bool F_ASkipped;
		private bool F_ACascade;
		private bool Hearts;
		private decimal F_Total;
		private decimal MyTotal;
		private string F;
		private bool F_GotGame;
		private int D1;
		private int D2;
		private int PtsAttack;
		private int PtsDefence;
		private bool GotSeven;
		private bool QuietSeven;
		private bool KilledQuietSeven;
		private bool QuietSevenA;
		private bool KilledQuietSevenA;
		private decimal F_PriceOfGame;
		private decimal F_PriceOfSeven;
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
		
		public bool ShowHandlerDialog( UIElement parent
			, MainWindow mainWindow
			, TGameMode FMode
			, int trumpSuit
			, int buyer
			, TGameFlek FFlek
			, TTricks FTricks
			, TPlayers FPlayers
			, List<PlayerStats> stats
			, bool isCaught
			, bool isSkipped
			, bool isCascade
		)
		{
			_parent = parent;
			_mainWindow = mainWindow;
			MakeReport( FMode, trumpSuit, buyer, FFlek, FTricks, FPlayers, stats, isCaught, isSkipped, isCascade);
			int n = DialogHelper.ShowHandlerDialog(parent, this, 355, 285);
			// Continue leaves 0 and yields true; Cancel yields false.
			return n == 0 ? true : false;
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
			_mainWindow.historyForm.ShowHandlerDialog(_parent);
			_parent.IsEnabled = false;
		}

		


		int Signum(double ax)
		{
			if (ax > 0) return 1; 
			if (ax < 0) return -1; 
			return 0; 
		}
		
		void MyInc(ref double v1, double v2)
		{
			v1 = (double)(v1 + v2);
		}
		
		void MyInc(ref int v1, int v2)
		{
			v1 = (int)(v1 + v2);
		}
  
		/// <summary>
		/// Returns 2 to the power AFlek, or 1 for zero or less; e.g. 3 fleks give 8. The value is
		/// also left in Result.
		/// </summary>
		public int Multiplier(int AFlek)
		{
			Result = 1;
    
			for (int c = 1; c <= AFlek; c++) 
				Result *= 2;
			return Result;
		}
  
		/// <summary>
		/// Doubles F_PriceOfGame once for every 10 points from ALimit up to APts; e.g. APts 120
		/// with limit 100 gives ×8. APts is a copy, so the caller's value is untouched.
		/// </summary>
		public void MultiCheck(int APts, int ALimit)
		{
			while (APts >= ALimit) 
			{    
				F_PriceOfGame *= (decimal)(2);
				APts -= 10;
			}
		}
  
		public bool Got7(int APlayer)
		{
			// In a cascade game the buyer's seven counts while the trump card of value 1 is still
			// in the buyer's hand.
			if (APlayer == F_ABuyer)
				if (F_ACascade)
					if (F_APlayers[F_ABuyer].Got(Global.CardI(F_ATrumps, 1))) 
						return true;
      
			bool result;
			// Otherwise the seven counts only when the player put that card into the tenth trick
			// and took it.
			TTrick t = F_ATricks.GetTrick(10);
			int mm = t.GetMove(APlayer);
			if (t.Holder == APlayer && Global.SuitI(mm) == F_ATrumps && Global.ValueI(mm) == 1) result = true; else result = false;
			return result;
		}
  
		public bool GotKilled7(int APlayer)
		{
			bool result = false;
    
			// Before the tenth trick no seven can have been killed.
			if (F_ATricks.Count < 10) return false;
      
			TTrick t = F_ATricks.GetTrick(10);
			int mm = t.GetMove(APlayer);
			if (Global.SuitI(mm) == F_ATrumps && Global.ValueI(mm) == 1)
				if (t.Holder != APlayer) 
					result = true;
      
			return result;
		}
		
		public int GetDefencePoints()
		{
			return F_ATricks.GetPoints(Global.Next(F_ABuyer)) 
				 + F_ATricks.GetPoints(Global.Next(Global.Next(F_ABuyer)));
		}

		public int GetDefenceCalls()
		{
			return F_APlayers[Global.Next(F_ABuyer)].Calls 
				 + F_APlayers[Global.Next(Global.Next(F_ABuyer))].Calls;
		}

		public int GetPoints(int APlayer)
		{
			return F_ATricks.GetPoints(APlayer) + F_APlayers[APlayer].Calls;
		}

		public int Get100Points(int ABuyer)
		{
			// Card points are what the defence did not take out of 90. The call bonus is 40 with a
			// trump call, else 20 with any call; once that would reach 100, the buyer's actual
			// Calls replace it. Example: defence 30 gives 60, plus 40 reaches 100, so 60 plus
			// Calls.
			int result = 90 - GetDefencePoints();
      
			int ss = 0;
			if (F_APlayers[ABuyer].TrumpCall) 
				ss = 40; 
			else 
			{
				if (F_APlayers[ABuyer].Calls > 0) 
					ss = 20;
			}
      
			if ((result + ss) >= 100) 
				ss = F_APlayers[ABuyer].Calls;
			result += ss;
      
			return result;
		}
  
		/// <summary>
		/// Same rule for both defenders together, using their own card points and calls.
		/// </summary>
		public int GetA100Points()
		{
			int result = 0;
			result += F_ATricks.GetPoints(D1);
			result += F_ATricks.GetPoints(D2);
			int ss = 0;
			if (F_APlayers[D1].TrumpCall || F_APlayers[D2].TrumpCall) 
				ss = 40; 
			else 
			{
				if (F_APlayers[D1].Calls > 0 || F_APlayers[D2].Calls>0) 
					ss = 20;
			}
      
			if ((result + ss) >= 100) 
				ss = F_APlayers[D1].Calls + F_APlayers[D2].Calls;
			result += ss;
			return result;
		}

		public void MakeReport(TGameMode AMode, int ATrumps, int ABuyer, TGameFlek AFlek, TTricks ATricks, TPlayers APlayers, List<PlayerStats> stats, bool ACaught, bool ASkipped, bool ACascade)
		{
			F_AMode = AMode;
			F_ATrumps = ATrumps;
			F_ABuyer = ABuyer;
			F_AFlek = AFlek;
			F_ATricks = ATricks;
			F_APlayers = APlayers;
			F_ACaught = ACaught;
			F_ASkipped = ASkipped;
			F_ACascade = ACascade;
    
			Hearts = false;
			F_Total = 0;
			MyTotal = 0;
			F_GotGame = false;
    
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
			F_PriceOfGame = 0;
			F_PriceOfSeven = 0;
			// A skipped hand is not played out: a pay offer books the game lost at double price,
			// otherwise won at single price. A seven adds a won seven but counts the game lost once
			// it was fleked.
			if (F_ASkipped)
			{
				F_GotGame = !AMode.PayOffer ? true : false;
				if ( AMode.PayOffer)
					F_PriceOfGame = 2;
				else
					F_PriceOfGame = 1;
				if (AMode.Number == GameMode.gm7)
				{
					F_PriceOfSeven = (decimal)Marias.App.Properties.Settings.Default.Price7;
					GotSeven = true;
					if (AFlek.Game > 0) F_GotGame = false;
				}
				if (!F_GotGame) 
					F_PriceOfGame = -F_PriceOfGame;
			}
			else
			{
				if (AMode.IsGood)
				{
					F_PriceOfGame = 1;
					if (!AMode.A100)
					{
						PtsDefence = GetDefencePoints();
						PtsAttack = 90 - PtsDefence + F_APlayers[F_ABuyer].Calls;
						PtsDefence += GetDefenceCalls();
						F_GotGame = PtsAttack > PtsDefence;
					}
					else
					{
						// Hundred against is priced from the buyer's side, so it starts negative;
						// the sign flip below turns it positive only when the defence stays under
						// 100.
						F_PriceOfGame = -F_PriceOfGame * (decimal)Marias.App.Properties.Settings.Default.Price100;
						PtsAttack = GetA100Points();
						PtsDefence = GetPoints(F_ABuyer);
						F_GotGame = PtsAttack >= 100;
						if (F_GotGame) 
							MultiCheck(PtsAttack, 110); else MultiCheck(PtsDefence, 40);
					}
					if (AMode.G100)
					{
						F_PriceOfGame = F_PriceOfGame * (decimal)Marias.App.Properties.Settings.Default.Price100;
						PtsAttack = Get100Points(F_ABuyer);
						F_GotGame = PtsAttack >= 100;
						if (F_GotGame) 
							MultiCheck(PtsAttack, 110); else MultiCheck(PtsDefence, 40);
					}
					if (!AMode.G100 && !AMode.A100)
					{
						// In a plain game each side's points at or above 100 double the price once
						// per 10, e.g. 110 gives ×4.
						MultiCheck(PtsAttack, 100);
						MultiCheck(PtsDefence, 100);
					}
					if (!F_GotGame) F_PriceOfGame = -F_PriceOfGame;

					if (AMode.G7)
					{
						F_PriceOfSeven = (decimal)Marias.App.Properties.Settings.Default.Price7;
						GotSeven = Got7(F_ABuyer);
						if (!GotSeven) 
							F_PriceOfSeven = -F_PriceOfSeven;
					}
					if (AMode.A7)
					{
						F_PriceOfSeven = (decimal)(-Marias.App.Properties.Settings.Default.Price7);
						GotSeven = Got7(AMode.A7Buyer);
						if (!GotSeven) 
							F_PriceOfSeven = -F_PriceOfSeven;
					}
					if (!AMode.G7 && !AMode.A7)
					{
						// These checks run in sequence and each match overwrites F_PriceOfSeven,
						// so when more than one flag is set the last one decides the price and the
						// buyer's own seven outranks a defender's.
						if ((Got7(Global.Next(F_ABuyer)) || Got7(Global.Next(Global.Next(F_ABuyer)))))
						{
							QuietSevenA = true;
							F_PriceOfSeven = (decimal)(-Marias.App.Properties.Settings.Default.PriceQuiet7);
						}
						if ((GotKilled7(Global.Next(F_ABuyer)) || GotKilled7(Global.Next(Global.Next(F_ABuyer)))))
						{
							KilledQuietSevenA = true;
							F_PriceOfSeven = (decimal)Marias.App.Properties.Settings.Default.PriceQuiet7;
						}
						if (Got7(F_ABuyer))
						{
							QuietSeven = true;
							F_PriceOfSeven = (decimal)Marias.App.Properties.Settings.Default.PriceQuiet7;
						}
						if (GotKilled7(F_ABuyer))
						{
							KilledQuietSeven = true;
							F_PriceOfSeven = (decimal)(-Marias.App.Properties.Settings.Default.PriceQuiet7);
						}
					}

				}
				else
				{
					if (AMode.Betl)
						F_PriceOfGame = (decimal)Marias.App.Properties.Settings.Default.PriceBetl;
					if (AMode.Durch)
						F_PriceOfGame = (decimal)Marias.App.Properties.Settings.Default.PriceDurch;
					if (ACaught) 
						F_PriceOfGame = -F_PriceOfGame;
					F_GotGame = !ACaught;
				}
			}
    
			// Game and seven are each scaled by PriceBase and doubled per flek on their own count,
			// so they can carry different fleks.
			F_PriceOfGame = F_PriceOfGame * (decimal)Marias.App.Properties.Settings.Default.PriceBase;
			F_PriceOfGame = F_PriceOfGame * (decimal)Multiplier(AFlek.Game);
			F_PriceOfSeven = F_PriceOfSeven * (decimal)Marias.App.Properties.Settings.Default.PriceBase;
			F_PriceOfSeven = F_PriceOfSeven * (decimal)Multiplier(AFlek.Seven);
			F_Total = F_PriceOfGame + F_PriceOfSeven;
			// Hearts doubles the whole sum, seven included, only in a good game with trump suit 1.
			Hearts = AMode.IsGood && ATrumps == 1;
			if (Hearts) F_Total *= 2;
    
			txtBill.Text = string.Empty;
    
			if (F_ASkipped)
			{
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
				if (AMode.IsGood) 
					if (!AMode.A100 && !AMode.G100) 
						if (F_GotGame) F = "Vyhraná hra"; 
					else F = "Prohraná hra"; 
				else if (F_GotGame) F = "Vyhraná kilo";
					else F = "Prohrané kilo";
				else
				{
					if (AMode.Betl) if (F_GotGame) F = "Vyhraný betl"; 
							else F = "Prohraná betl";
					if (AMode.Durch)
						if (F_GotGame) F = "Vyhraný durch"; 
							else F = "Prohraný durch";
				}
								
				if (AMode.IsGood) 
					F = F + " (" + PtsAttack + ":" + PtsDefence + ")";
				if (AFlek.Game > 0) 
					F = F + ", " + AFlek.Game + "x flek";
				
				// Hundred against is stored from the buyer's side, so the line shows it negated,
				// as the defenders' result.
				if (AMode.A100)
					F = F + ": " + (-F_PriceOfGame).ToString("N");
				else
					F = F + ": " + F_PriceOfGame.ToString("N");
				txtBill.Text += "\n" + F;
				if (AMode.G7)
				{
					if (GotSeven) 
						F = "Vyhraná sedma";
					else F = "Prohraná sedma";
					if (AFlek.Seven > 0) F += ", " + AFlek.Seven + "x flek";
					F = F + ": " + F_PriceOfSeven.ToString("N");
					txtBill.Text += "\n" + F;
				}
				
				if ( AMode.A7 )
				{
					if (GotSeven) 
						F = "Vyhraná sedma proti";
					else 
						F = "Prohraná sedma proti";
					
					if (AFlek.Seven > 0) F = F + ", " + AFlek.Seven + "x flek";
					// Seven against is likewise shown negated, from the defenders' side.
					F = F + ": " + (-F_PriceOfSeven);
					txtBill.Text += "\n" + F;
				}
				
				if (QuietSeven)
					txtBill.Text += "\nTichá sedma: " + F_PriceOfSeven.ToString("N");
				if (KilledQuietSeven)
					txtBill.Text += "\nZabitá tichá sedma: " + F_PriceOfSeven.ToString("N");
				if (QuietSevenA)
					txtBill.Text += "\nTichá sedma proti: " + F_PriceOfSeven.ToString("N");
				if (KilledQuietSevenA)
					txtBill.Text += "\nZabitá tichá sedma proti: " + F_PriceOfSeven.ToString("N");
			}
    
			if (Hearts) txtBill.Text += "\nČervené jsou dražší.";
    
			txtBill.Text += "\n-------------------------------------";
    
			MyTotal = 0;
			if ((F_Total) == 0) txtBill.Text += "\nJe to zadarmo.";
			else
			{
				// Player 1's share: as buyer both defenders pay, giving twice the total; as a
				// defender, one share against the buyer.
				if (F_ABuyer == 1) MyTotal = F_Total * 2;
					else MyTotal = -F_Total;
				if (MyTotal < 0) txtBill.Text += "\n" + string.Format("Přišel jsi o {0:N}", Math.Abs(MyTotal)); 
				else txtBill.Text += "\n" + string.Format("Získal jsi {0:N}", Math.Abs(MyTotal));
			}
			
			// The buyer gains twice what each defender loses, so the three balances net to zero. A
			// buyer outside 1 to 3 moves no balance.
			switch (F_ABuyer)
			{
				case 1: 
					Marias.App.Properties.Settings.Default.Player1Balance += 2 * F_Total;
					Marias.App.Properties.Settings.Default.Player2Balance -= F_Total;
					Marias.App.Properties.Settings.Default.Player3Balance -= F_Total;
					break;
				case 2: 
					Marias.App.Properties.Settings.Default.Player2Balance += 2 * F_Total;
					Marias.App.Properties.Settings.Default.Player3Balance -= F_Total;
					Marias.App.Properties.Settings.Default.Player1Balance -= F_Total;
					break;
				case 3: 
					Marias.App.Properties.Settings.Default.Player3Balance += 2 * F_Total;
					Marias.App.Properties.Settings.Default.Player1Balance -= F_Total;
					Marias.App.Properties.Settings.Default.Player2Balance -= F_Total;
					break;
			}

			// Statistics
			int GameType = AMode.Number - 1;
			// Hundred against and seven against are the defenders' games, so the buyer's attack
			// record is left alone. A zero total counts as a loss.
			if (!AMode.A100 && !AMode.A7) // Attacker statistics
			{
				PlayerStats p = stats[F_ABuyer-1];
				if (F_Total > 0) 
					p.Attack[GameType].Wins++; 
				else
					p.Attack[GameType].Losses++; 
			}
			// The first player to flek the game gets the opposite result as a defender.
			if (F_AFlek.Game > 0) // Game first defender
			{
				PlayerStats p = stats[F_AFlek.GameFirst-1];
				if (F_Total > 0) 
					p.Defence[GameType].Losses++; 
				else
					p.Defence[GameType].Wins++; 
			}
			if (F_AFlek.Seven > 0)
				if (F_AFlek.Game == 0 || F_AFlek.Game > 0 && F_AFlek.GameFirst != F_AFlek.SevenFirst)
				{
					PlayerStats p = stats[F_AFlek.SevenFirst-1]; // Seven first defender
					if (F_Total > 0) 
						p.Defence[GameType].Losses++; 
					else  
						p.Defence[GameType].Wins++; 
				}
			// Money uses its own index: 1 seven against, 2 hundred against, 3 both, otherwise
			// Number - 1.
			if (AMode.A7 && AMode.A100) GameType = 3;
			if (AMode.A7 && !AMode.A100) GameType = 1;
			if (!AMode.A7 && AMode.A100) GameType = 2;
			int player2 = Global.Next(F_ABuyer);
			int player3 = Global.Next(player2);
			if (F_Total > 0)
			{
				// Money keeps unsigned amounts; the sign of F_Total picks the column.
				stats[F_ABuyer-1].Money[GameType].Wins        += Math.Abs(2 * F_Total);
				stats[player2-1].Money[GameType].Losses += Math.Abs(F_Total);
				stats[player3-1].Money[GameType].Losses += Math.Abs(F_Total);
			}
			else
			{
				stats[F_ABuyer-1].Money[GameType].Losses      += Math.Abs(2 * F_Total);
				stats[player2-1].Money[GameType].Wins   += Math.Abs(F_Total);
				stats[player3-1].Money[GameType].Wins   += Math.Abs(F_Total);
			}
			
			_mainWindow.UpdateBalances();
		}
	}
}
