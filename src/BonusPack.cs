/*
 * A pickup that holds its own copy of a gun and hands it to an enabled PlayerControl whose
 * collider's parent enters its trigger, then removes itself; it is also removed on any level
 * switch.
 */
using UnityEngine;

public class BonusPack : MonoBehaviour 
{
    public Transform ItemSpawn;
    public Item_Gun item;


    void OnTriggerEnter2D(Collider2D other) {
        PlayerControl p = other.transform.parent != null ? other.transform.parent.GetComponent<PlayerControl> () : null;
        if (p != null && p.enabled) {
            p.SetGun (item);
            Destroy (this.gameObject);
        }
    }

    void Awake ()
    {
        // Replaces the prefab reference with an instance shown under ItemSpawn, so item from here
        // on is that copy.
        item = GameObject.Instantiate (item);
        item.transform.SetParent (ItemSpawn, false);
    }

    void OnEnable()
    {
        GameManager.LevelSwitchEvent += OnLevelSwitch;
    }

    void OnDisable()
    {
        GameManager.LevelSwitchEvent -= OnLevelSwitch;   
    }

    void OnLevelSwitch (int levelIndex)
    {
        Destroy (this.gameObject);
    }
}
