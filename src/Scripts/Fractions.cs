/*
 * Holds the player's standing with each of the FractionsCount fractions and applies clamped
 * changes to it, unlocking achievement 5 on reaching 1000 and posting a notification with the
 * fraction's flag.
 */
using UnityEngine;

public class Fractions : MonoBehaviour 
{
	public static int_z[] Frac2Player = new int_z[FractionsCount]; 
	public const int FractionsCount = 9;

	public const int _enem = 	-1000;
	public const int _izgo = 	-750;
	public const int _otst = 	-500;
	public const int _naru = 	-250;
	public const int _neut = 	0;
	public const int _blag = 	250;
	public const int _dowe = 	500;
	public const int _drug = 	750;


	public static void ChangeFrac2Player(int Fraction, int ChangeIt)
	{

		// Strips up to three hundreds from the id, so 5, 105, 205 and 305 all reach slot 5; 405
		// only drops to 105 and is rejected below.
		if (Fraction >= 100)
		{
			Fraction -= 100;
		}
		if (Fraction >= 100)
		{
			Fraction -= 100;
		}
		if (Fraction >= 100)
		{
			Fraction -= 100;
		}
		if (Fraction >= 0 &&
		    Fraction != 1 && //ЗАКРЫТО!!!
		    Fraction < FractionsCount)
		{
			int Was = Frac2Player[Fraction].Get();
			Frac2Player[Fraction] += ChangeIt;
			// Standing is clamped to _enem..1000; achievement 5 is flagged and unlocked only the
			// first time the cap is hit.
			if (Frac2Player[Fraction].Get() >= 1000)
			{
				Frac2Player[Fraction].Set(1000);
				if (H_Achieves.AchValue[5].Get() == 0)
				{
					//снятие анлока
					H_Achieves.AchValue[5].Set(1);
					H_Achieves.UnlockAchieve(5, true, false);
				}
			}
			else if (Frac2Player[Fraction].Get() < _enem)
			{
				Frac2Player[Fraction].Set(_enem);
			}
			// Notifies only on a real change: at 1000, +50 clamps back to 1000 and shows nothing;
			// the text shows ChangeIt, not the clamped difference.
			if (Frac2Player[Fraction].Get() != Was)
			{
				if (ChangeIt > 0)
					H_Notify.AddNotify(NewGlobalMap.singletone.FractionFlags[Fraction], 4f, false, "+" + ChangeIt.ToString () + " ", true, false, true);
				else
					H_Notify.AddNotify(NewGlobalMap.singletone.FractionFlags[Fraction], 4f, false, ChangeIt.ToString () + " ", true, true, false);
			}
		}
	}
}
