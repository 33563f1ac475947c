/*
 * Lets a weapon on the ground be collected: a Player-tagged collider entering its trigger plays
 * the catch sound and passes this object to that Player.
 */
using UnityEngine;

public class WeaponCatch : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Player") {
            GameObject.Find("Sound").GetComponent<Sound>().PlaySE((AudioClip)Resources.Load("Sound/SE/catch"));
            coll.gameObject.GetComponent<Player>().GetWeapon(gameObject);
        }
    }

}
