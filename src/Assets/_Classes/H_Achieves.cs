using UnityEngine;

public class H_Achieves : MonoBehaviour {
	public static H_Achieves singletone;

	public static int_z[] AchValue = new int_z[30];
	// the progress an achievement needs: forts 3, colossus 10, boardings 11, developers met 14
	public static int[] requst = { 1, 1, 1, 10, 1, 1, 1, 1, 1, 1, 3, 10, 1, 1, 10, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	public static string[] reciverNames = { " ", " ", " ", " ", " ", " ", " ", " ", " ", " " };

	public GameObject[] AchievesAsBtn;

	void Awake() {
		singletone = this;
	}

	// the sign-in service is never reached here: unlocking counts the progress and marks the achievement's button
	public static void UnlockAchieve(int index, bool unlocked = false, bool countProgress = true) {
		if (index < 0 || index >= AchValue.Length || AchValue[index] == null) {
			return;
		}
		if (countProgress && AchValue[index].Get() < requst[index]) {
			AchValue[index] += 1;
		}
		if ((unlocked || AchValue[index].Get() >= requst[index]) && singletone != null && index < singletone.AchievesAsBtn.Length) {
			singletone.AchievesAsBtn[index].transform.GetChild(1).gameObject.SetActive(true);
		}
	}

	public static void UnlockAchieve(eAchieve achieve, bool unlocked = false) {
		UnlockAchieve((int)achieve, unlocked);
	}
}
