/*
 * Shared state for units. Slime sets hp, score and rigid2D itself.
 */
using UnityEngine;

public class UnitSystem : MonoBehaviour {

	//ユニットシステム
	protected int hp;
	protected string weaponName;
	protected string item;

	protected Rigidbody2D rigid2D;

	protected int score;

}
