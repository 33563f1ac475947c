/*
 * Handles the player's weapon use. PickUp shows the weapon's sprite on the main canvas, destroys
 * the picked-up object and sets the player's attack count to 50. Attack spends stamina, spawns the
 * named weapon prefab from Resources, lowers the attack count and plays a sound. The Player and
 * Sound references come from Start, so both calls need it to have run.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviour {

    private Player player;
    private Sound sound;
    private static Dictionary<string, int> weaponTable;

    // Start is called before the first frame update
    void Start() {
        player = GameObject.Find("Player").GetComponent<Player>();
        sound = GameObject.Find("Sound").GetComponent<Sound>();
    }

    public void PickUp(GameObject obj) {
        SetWeapon(obj);
        Destroy(obj.gameObject);
        player.SetAttackCount(50);
    }

    private void SetWeapon(GameObject obj) {
        GameObject.Find("MainCanvas").GetComponent<MainCanvas>().SetWeapon(obj.GetComponent<SpriteRenderer>().sprite);
    }

    /// <summary>
    /// Names that match no case do nothing. A weapon fires only if stamina covers its cost. With 10
    /// stamina, Weapon02 (cost 20) returns before anything is spent, while exactly 8 lets Weapon01
    /// fire and leaves 0.
    /// </summary>
    public void Attack(string name) {
        GameObject weapon = null;
        switch(name) {
            case "Weapon01":
                if(player.GetStamina() - 8 < 0) return;
                player.SubStamina(8);
                weapon = (GameObject)Instantiate((GameObject)Resources.Load("Weapon/Weapon01"), new Vector2(0, 0), Quaternion.identity);
                weapon.GetComponent<Weapon01>().enabled = true;
                weapon.GetComponent<Collider2D>().isTrigger = false;
                player.DecreaseAttackCount(3);
                sound.PlaySE((AudioClip)Resources.Load("Sound/SE/attack"));
                break;
            case "Weapon02":
                if(player.GetStamina() - 20 < 0) return;
                player.SubStamina(20);
                weapon = (GameObject)Instantiate((GameObject)Resources.Load("Weapon/Weapon02"), new Vector2(0, 0), Quaternion.identity);
                weapon.GetComponent<Weapon02>().enabled = true;
                player.DecreaseAttackCount(2);
                sound.PlaySE((AudioClip)Resources.Load("Sound/SE/gun"));
                break;
        }
    }

}
