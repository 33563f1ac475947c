/*
 * Holds the live zombie count; DecreaseZombie subtracts from it without a floor.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	// 生きているゾンビの数（シーンで設定）
	public int zombie;

	public void DecreaseZombie(int value){
		zombie -= value;
	}
}
