/*
 * Turns on the player's car from the Cars array, or the enemy's car outside time trial.
 */
using UnityEngine;

public class CarActivator : MonoBehaviour {
	
	public GameObject[] Cars;
	public static int PlayerIndex;
	public static int EnemyIndex;
	public bool isAI;
	
	void Awake() {
		if(isAI) {
			if(GameManager.GameType != "TimeTrial")
			Cars[EnemyIndex].SetActive(true);
		} else
		Cars[PlayerIndex].SetActive(true);
	}
	void Update() {
	}
}
