/*
 * Switches a tree between living and dead states based on 2D collisions, showing progress with a
 * slider bar on MainCanvas. Slimes touching a living tree drain a shared bar over maxSec seconds.
 * The tree then turns dead, the canvas dead-tree count rises, and the finishing slime is
 * retargeted. A player staying on a dead tree fills a bar; when it is full the tree revives, the
 * player recovers 10 and the count falls. A player touching a living tree briefly marks a random
 * dead tree in Forest. Start must run before any collision, because it looks up MainCanvas, Sound
 * and the dead-tree particle prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; // Imageを使用するため

public class TreeSystem : MonoBehaviour
{
    /// <summary>
    /// Seconds of progress toward maxSec, used for both the revive fill and the kill drain, and
    /// reset to 0 whenever a bar finishes or is removed.
    /// </summary>
    float time;
    // Slimes touching this living tree; they share one kill bar and one time.
    int slimeCount;
    MainCanvas mainCanvas;

    public bool isNormal;
    public Sprite normalSprite;
    public Sprite deadSprite;
    GameObject bar;
    float maxSec;

    GameObject particleSystem_dead;
    ParticleSystem particleSystem_normal;

    /// <summary>
    /// Index 0 goes on Flower children when the tree is living and index 1 when dead, so at least
    /// two entries are needed.
    /// </summary>
    public Sprite[] aroundSprite;

    Sound sound;

    void Start()
    {
        mainCanvas = GameObject.Find("MainCanvas").GetComponent<MainCanvas>();
        sound = GameObject.Find("Sound").GetComponent<Sound>();
        particleSystem_dead = (GameObject)Resources.Load("Particle/ParticleSystem2");
        particleSystem_normal = GetComponent<ParticleSystem>();

        time = 0;
        maxSec = 6;


    }

    public bool GetIsNormal()
    {
        return isNormal;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // A player on a living tree only gets the search marker, and the return keeps a revive bar
        // from being made.
        if (coll.transform.tag == "Player" && isNormal)
        {
            StartCoroutine("ShowDeadTree");
            return;
        }

        if (coll.transform.tag == "Player" && !isNormal)
        {
            bar = (GameObject)Instantiate(Resources.Load("UI/Bar"));
            bar.transform.SetParent(GameObject.Find("MainCanvas").transform);
            bar.GetComponent<RectTransform>().position = RectTransformUtility.WorldToScreenPoint(Camera.main, this.transform.position);
            bar.GetComponent<Slider>().maxValue = maxSec;
        }

        if (coll.gameObject.name == "Slime" && !isNormal)
        {
            // A slime hitting a dead tree switches this collider off for 1.5 seconds so it can
            // pass through.
            StartCoroutine("NoCollider");
            return;
        }
        if (coll.gameObject.name == "Slime" && isNormal)
        {
            // The bar is made for the first of the slimes touching at once.
            if (slimeCount++ > 0)
                return;
            bar = (GameObject)Instantiate(Resources.Load("UI/Bar"));
            bar.transform.SetParent(GameObject.Find("MainCanvas").transform);
            bar.GetComponent<RectTransform>().position = RectTransformUtility.WorldToScreenPoint(Camera.main, this.transform.position);
            bar.GetComponent<Slider>().maxValue = maxSec;
            // The kill bar starts full and counts down.
            bar.GetComponent<Slider>().value = maxSec;
        }
    }


    void OnCollisionStay2D(Collision2D coll)
    {
        //死んでいる木の時
        if (coll.transform.tag == "Player" && !isNormal)
        {
            // A player who touched the tree while it was living gets the revive bar now.
            if (bar == null)
                OnCollisionEnter2D(coll);
            // With maxSec 6, the tree revives after six seconds of unbroken contact.
            time += Time.deltaTime;
            bar.GetComponent<Slider>().value = time;
            bar.GetComponent<RectTransform>().position = RectTransformUtility.WorldToScreenPoint(Camera.main, this.transform.position);

            if (time >= maxSec)
            {
                sound.PlaySE((AudioClip)Resources.Load("Sound/SE/change_normaltree"));
                particleSystem_normal.Play();

                coll.gameObject.GetComponent<Player>().Recover(10);

                time = 0;

                // This sets isNormal to true, so the next Stay frames take the slime branch
                // instead of this one.
                ChangeNormalTree();
                mainCanvas.DecreaseDeadTree(1);
                Destroy(bar.gameObject);
            }
        }

        //生きている木の時
        // Only slimes that touched the tree while it was living count.
        if (coll.gameObject.name == "Slime" && isNormal && slimeCount > 0)
        {
            // Each touching slime adds its share, so the bar drains over maxSec however many touch.
            time += Time.deltaTime / slimeCount;
            // For example, after 2 s of total drain the bar shows 4.
            bar.GetComponent<Slider>().value =  maxSec - time;
            bar.GetComponent<RectTransform>().position = RectTransformUtility.WorldToScreenPoint(Camera.main, this.transform.position);

            if (time >= maxSec)
            {
                GameObject particleSystem_dead_clon = Instantiate(particleSystem_dead);
                particleSystem_dead_clon.transform.SetParent(this.transform);
                particleSystem_dead_clon.transform.localPosition = new Vector2(0, 0);
                time = 0;
                // Cleared because DestroyBar ignores dead trees, so later slime exits would never
                // count down.
                slimeCount = 0;
                sound.PlaySE((AudioClip)Resources.Load("Sound/SE/change_deadtree"));
                ChangeDeadTree();
                mainCanvas.IncreaseDeadTree(1);
                Destroy(bar.gameObject);
                // Only the slime whose Stay frame crossed maxSec is retargeted.
                coll.gameObject.GetComponent<Slime>().RockOnTargetTree();
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.transform.tag == "Player" && !isNormal)
        {
            // Leaving resets progress, so a revive needs one continuous contact.
            time = 0;
            Destroy(bar.gameObject);
        }
        if (coll.gameObject.name == "Slime" && isNormal)
        {
            DestroyBar();
        }
    }

    public void DestroyBar()
    {
        // A slime leaving, or dying (which sends no exit): the kill bar of a living tree goes with the
        // last of them. Returns without doing anything when no bar has been made yet, so a slime
        // that touched the tree while it was dead is not counted off.
        if (bar == null || !isNormal || --slimeCount > 0)
            return;
        // Example: with slimeCount 2, the first exit leaves 1 and returns, and the second reaches
        // 0 and removes the bar.
        time = 0;
        Destroy(bar.gameObject);
    }

    void ChangeNormalTree()
    {
        
        GetComponent<SpriteRenderer>().sprite = normalSprite;
        // Only direct children named Flower are changed.
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.name == "Flower")
            {
                child.GetComponent<SpriteRenderer>().sprite = aroundSprite[0];
            }
        }
        
        isNormal = true;
    }


    void ChangeDeadTree()
    {
        
        GetComponent<SpriteRenderer>().sprite = deadSprite;
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.name == "Flower")
            {
                child.GetComponent<SpriteRenderer>().sprite = aroundSprite[1];
            }
        }
        isNormal = false;
    }

    //一定時間当たり判定をなくす関数
    IEnumerator NoCollider()
    {
        GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(1.5f);
        GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// Collects the direct children of Forest whose TreeSystem reports dead and picks one at
    /// random. It then spawns a Search UI showing that tree's sprite and moves the marker onto it
    /// every frame for 3 seconds before destroying it. If no tree is dead, nothing is shown. Every
    /// Forest child needs a TreeSystem component.
    /// </summary>
    IEnumerator ShowDeadTree()
    { 
        // This local hides the field, so the search timer leaves bar progress untouched.
        float time = 0;

        var forest = GameObject.Find("Forest");
        //サーチ用の画像を表示
        List<GameObject> deadTrees = new List<GameObject>();
        foreach (Transform tree in forest.transform)
        {
            if (tree.GetComponent<TreeSystem>().GetIsNormal() == false)
            {
                deadTrees.Add(tree.gameObject);

            }
        }
        if (deadTrees.Count == 0)
            yield break;
        // The integer overload excludes the upper bound, so the index runs from 0 to Count-1.
        int treeNum = Random.Range(0, deadTrees.Count);

        GameObject search = (GameObject)Instantiate(Resources.Load("UI/Search"));
        search.transform.SetParent(GameObject.Find("MainCanvas").transform);
        //Sprite変更
        search.transform.FindChild("Target").GetComponent<Image>().sprite = deadTrees[treeNum].GetComponent<SpriteRenderer>().sprite;
        // Format runs once before the SetPos loop starts.
        search.GetComponent<Search>().Format();

        while (time < 3.0f)
        {

                time += Time.deltaTime;

            search.GetComponent<Search>().SetPos(deadTrees[treeNum].transform.position);

            yield return null;
        }
        Destroy(search.gameObject);
    }
}
