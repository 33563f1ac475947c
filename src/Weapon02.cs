/*
 * Turns a picked-up gun into a single shot. On start it stops being collectable, attaches to the
 * Player at its centre, faces the mouse and spawns one bullet moving that way. Update then counts
 * 0.2 seconds and removes both the bullet and the gun.
 */
using UnityEngine;

public class Weapon02 : MonoBehaviour {

    private float time;
    public GameObject bullet01;
    private int bulletSpeed;
    private GameObject bullet;
    
    // Start is called before the first frame update
    void Start() {
        Destroy(GetComponent<WeaponCatch>());

        time = 0.0f;
        bulletSpeed = 7;
        GetComponent<Collider2D>().enabled = false;
        GetComponent<SpriteRenderer>().sortingLayerName = "Unit";
        GetComponent<SpriteRenderer>().sortingOrder = 1;
        GetComponent<SpriteRenderer>().flipX = true;
        GetComponent<SpriteRenderer>().flipY = true;

        transform.SetParent(GameObject.Find("Player").transform);
        transform.localPosition = new Vector2(0, 0);
        float angle = GetAim(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        // Atan2 gives -180 to 180 degrees, and negatives are moved into 0 to 360. For example, a
        // mouse down-left at -135 becomes 225.
        if (angle < 0) angle += 360;
        transform.Rotate(0, 0, angle);

        // The bullet starts 0.25 units from the Player along the aim. At 225 degrees that is about
        // (-0.18, -0.18) from its centre.
        Vector2 bulletPos = new Vector2(GameObject.Find("Player").transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * 0.25f
                                     , GameObject.Find("Player").transform.position.y + Mathf.Sin(angle * Mathf.Deg2Rad) * 0.25f);
        bullet = (GameObject)Instantiate(bullet01, bulletPos, Quaternion.identity);
        bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * bulletSpeed;
    }

    // Update is called once per frame
    void Update() {
        time += Time.deltaTime;

        // At 7 units per second, the bullet travels about 1.4 units in this 0.2 second life.
        if (time > 0.2f) {
            Destroy(bullet.gameObject);
            Destroy(gameObject);
        }
    }

    public float GetAim(Vector2 pos) {
        float dX = pos.x - transform.position.x;
        float dY = pos.y - transform.position.y;
        float rad = Mathf.Atan2(dY, dX);
        return rad * Mathf.Rad2Deg;
    }

}
