using UnityEngine;

public class GameManager : MonoBehaviour {
	
	// Set by the menus before a race: "Mission", "TimeTrial" or another race, the rival's name,
	// the prize money and whether the rival is a mission's boss.
	public static string GameType;
	public static string EnemyName;
	public static int MissionPrize;
	public static bool isBoss;
}
