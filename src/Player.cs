using UnityEngine;

/// <summary>
/// The player: hp and stamina up to 100, the weapon in hand and its uses. A left click attacks with it.
/// </summary>
public class Player : UnitSystem {

	private float stamina;

	private int attackCount;

	// 1秒あたりのスタミナ回復量
	public float staminaRecover = 10.0f;

	private MainCanvas mainCanvas;

	private WeaponManager weaponManager;

	void Start () {
		hp = 100;
		stamina = 100;
		mainCanvas = GameObject.Find ("MainCanvas").GetComponent<MainCanvas> ();
		weaponManager = GetComponent<WeaponManager> ();
	}

	void Update () {
		stamina = Mathf.Min (stamina + staminaRecover * Time.deltaTime, 100);
		if (Input.GetMouseButtonDown (0)) {
			weaponManager.Attack (weaponName);
		}
	}

	public void Damage(int value){
		hp = Mathf.Max (hp - value, 0);
	}

	public void Recover(int value){
		hp = Mathf.Min (hp + value, 100);
	}

	public int GetStamina(){
		return (int)stamina;
	}

	public void SubStamina(int value){
		stamina -= value;
	}

	/// <summary>
	/// Keeps the weapon's name for Attack; WeaponManager takes the object off the ground.
	/// </summary>
	public void GetWeapon(GameObject obj){
		weaponName = obj.name;
		weaponManager.PickUp (obj);
	}

	public void SetAttackCount(int value){
		attackCount = value;
	}

	/// <summary>
	/// With no uses left the weapon is used up: no weapon name, no icon.
	/// </summary>
	public void DecreaseAttackCount(int value){
		attackCount -= value;
		if (attackCount <= 0) {
			attackCount = 0;
			weaponName = null;
			mainCanvas.SetWeapon (null);
		}
	}
}
