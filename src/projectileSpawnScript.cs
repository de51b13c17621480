/*
 * Keeps the level's queue of projectile prefabs and a parallel array of icons, arranged in an arc
 * around nextShotAnchor. Start creates one icon per queued shot and calls reload, which arms the
 * catapult with the front shot through SendMessage. popFirst discards the fired shot's icon,
 * shifts both arrays and rotates the arc one step. insertBonusShot puts a new shot at the front.
 * Update eases the arc toward nextRotationAngle using rotationState, and
 * waitForRotationCompleteToSetParent polls that same value. Index i in projectileArray always
 * matches index i in iconArray.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class projectileSpawnScript : MonoBehaviour
{
    public Camera mainCamera;

    public Camera GUI3DCamera;

    private GameObject endLevelAnchor;

    public GameObject stone;

    public GameObject chain;

    public GameObject burst;

    public GameObject bomb;

    public GameObject gravityShot;

    public GameObject rainbowShot;

    public GameObject stoneDummy;

    public GameObject chainDummy;

    public GameObject burstDummy;

    public GameObject bombDummy;

    public GameObject gravityShotDummy;

    public GameObject rainbowShotDummy;

    public GameObject magicButton;

    public GameObject stoneIcon;

    public GameObject chainIcon;

    public GameObject burstIcon;

    public GameObject bombIcon;

    public GameObject gravityShotIcon;

    public GameObject rainbowShotIcon;

    public GameObject iconCursor;

    public GameObject catapult;

    public GameObject nextShotAnchor;

    /// <summary>
    /// The magic button is shown only while fewer shots than this are queued.
    /// </summary>
    private int maxProjectileCount = 8;

    public GameObject[] projectileArray;

    private GameObject[] iconArray;

    private int currentProjectileIndex;

    /// <summary>
    /// World distance on the GUI camera spanning a tenth of the screen width; used as the arc
    /// radius and the scale basis for icons.
    /// </summary>
    private float range;

    private float nextRotationAngle;

    private float iconScaleFactor = 0.02f;

    private int iconGapAngle = 20;

    private bool firstReload = true;

    private float scaleFactor = 0.04080678f;

    /// <summary>
    /// Lerp factor from 0 to 1; rotate resets it to 0, and it climbs back by 0.5 per second.
    /// </summary>
    private float rotationState = 1f;

    public GameObject currentProjectile;

    private bool levelWon;
    
    public virtual void Start()
    {
        endLevelAnchor = GameObject.FindGameObjectWithTag("endLevelAnchor");
        range = Vector3.Distance(GUI3DCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0, Screen.height * 0.1f, GUI3DCamera.nearClipPlane + 0.1f)), GUI3DCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.1f, Screen.height * 0.1f, GUI3DCamera.nearClipPlane + 0.1f)));
        // The anchor is scaled to a quarter of range, and icon and cursor scales derive from this.
        nextShotAnchor.transform.localScale = new Vector3(1f, 1f, 1f) * range / 4f;
        iconArray = (GameObject[]) new UnityScript.Lang.Array(projectileArray.Length).ToBuiltin(typeof(GameObject));
        for (int i = 0; i < projectileArray.Length; i++)
        {
            // Icon i sits at 90 - 20i degrees, with x from sine and y from cosine. i = 0 lies at
            // (anchor.x + range, anchor.y); i = 1 at 70 degrees lies about 0.94 range right and
            // 0.34 range up.
            int iconAngle = 90 - iconGapAngle * i;
            Vector3 iconPosition = new Vector3();
            iconPosition.x = nextShotAnchor.transform.position.x + range * Mathf.Sin(iconAngle * Mathf.Deg2Rad);
            iconPosition.y = nextShotAnchor.transform.position.y + range * Mathf.Cos(iconAngle * Mathf.Deg2Rad);
            iconPosition.z = nextShotAnchor.transform.position.z;

            // The cursor marks slot 0, the shot that is next to fire, at 1.3 times the anchor
            // scale.
            if (i == 0)
            {
                iconCursor.transform.position = iconPosition;
                iconCursor.transform.localScale = nextShotAnchor.transform.localScale * 1.3f;
                iconCursor.renderer.enabled = true;
            }

            GameObject tmpIcon = null;
            GameObject iconType = getIconType(projectileArray[i]);

            tmpIcon = (GameObject) Instantiate(iconType, iconPosition, nextShotAnchor.transform.rotation);
            iconArray[i] = tmpIcon;
            tmpIcon.transform.localScale = nextShotAnchor.transform.localScale * 0.9f;
            // Parenting to the anchor makes its z rotation carry all icons along the arc.
            tmpIcon.transform.parent = nextShotAnchor.transform;
        }

        reload();
    }

    public virtual void Update()
    {
        // With t = rotationState, the angle eases toward the target. After about two seconds t
        // reaches 1 and the angle lands exactly on it.
        float nextRotation = Mathf.LerpAngle(nextShotAnchor.transform.localEulerAngles.z, nextRotationAngle, rotationState);
        Vector3 tempEulers = nextShotAnchor.transform.localEulerAngles;

        tempEulers.z = nextRotation;
        nextShotAnchor.transform.localEulerAngles = tempEulers;

        // The factor may pass 1 once, for example 1.01, and is clamped to 1 on the next frame.
        if (rotationState <= 1)
        {
            rotationState += 0.5f * Time.deltaTime;
        }
        else
        {
            rotationState = 1;
        }
    }

    public virtual void reload()
    {
        // After setLevelWon the catapult is no longer rearmed.
        if (levelWon)
        {
            return;
        }

        if (firstReload)
        {
            firstReload = false;
        }

        if (projectileArray.Length == 0)
        {
            currentProjectile = null;
        }
        else
        {
            // With the queue non-empty, the front entry becomes the armed shot and its dummy is
            // sent along with it.
            magicButton.SetActive(projectileArray.Length < maxProjectileCount);
            currentProjectile = projectileArray[0];

            GameObject currentProjectileDummy = getDummyType(currentProjectile);

            catapult.SendMessage("setDummyProjectile", currentProjectileDummy);
            catapult.SendMessage("setProjectileReadyToFire", currentProjectile);
        }
    }

    public virtual void insertBonusShot(GameObject bonusShotType)
    {
        // Both arrays grow by one with the bonus shot at index 0. Its icon is created at the
        // cursor and kept hidden and unparented until the coroutine below runs.
        GameObject[] tmpProjectileArray = new GameObject[projectileArray.Length + 1];
        GameObject[] tmpIconArray = new GameObject[iconArray.Length + 1];

        tmpProjectileArray[0] = bonusShotType;
        tmpIconArray[0] = (GameObject) Instantiate(getIconType(bonusShotType), iconCursor.transform.position, nextShotAnchor.transform.rotation);
        tmpIconArray[0].transform.localScale = nextShotAnchor.transform.localScale * 0.9f;
        tmpIconArray[0].SetActive(false);

        for (int i = 0; i < projectileArray.Length; i++)
        {
            tmpProjectileArray[i + 1] = projectileArray[i];
            tmpIconArray[i + 1] = iconArray[i];
        }

        projectileArray = new GameObject[tmpProjectileArray.Length];
        iconArray = new GameObject[tmpIconArray.Length];
        projectileArray = tmpProjectileArray;
        iconArray = tmpIconArray;

        // The bonus icon is attached only after any running arc rotation ends.
        StartCoroutine(waitForRotationCompleteToSetParent());
        currentProjectile = projectileArray[currentProjectileIndex];

        GameObject currentProjectileDummy = getDummyType(currentProjectile);

        catapult.SendMessage("setDummyProjectile", currentProjectileDummy);
        catapult.SendMessage("setProjectileReadyToFire", currentProjectile);
        magicButton.SetActive(projectileArray.Length - currentProjectileIndex < maxProjectileCount);
    }

    public virtual void popFirst(GameObject currentShot)
    {
        // The fired shot's icon gets a Rigidbody and the "trashIcon" tag, and then leaves both
        // arrays.
        iconArray[0].gameObject.AddComponent(typeof(Rigidbody));
        iconArray[0].tag = "trashIcon";

        // Needs at least one queued shot; an empty queue would make the array length -1.
        GameObject[] projectileArrayTmp = new GameObject[projectileArray.Length - 1];
        GameObject[] iconArrayTmp = new GameObject[iconArray.Length - 1];

        for (int i = 0; i < projectileArray.Length - 1; i++)
        {
            projectileArrayTmp[i] = projectileArray[i + 1];
            iconArrayTmp[i] = iconArray[i + 1];
        }

        projectileArray = new GameObject[projectileArrayTmp.Length];
        iconArray = new GameObject[iconArrayTmp.Length];
        projectileArray = projectileArrayTmp;
        iconArray = iconArrayTmp;
        // Turns the arc by one icon gap (-20 degrees) so the remaining icons shift one slot.
        rotate(-1);

        // Once the last shot is gone, the cursor is discarded like an icon and endLevelAnchor
        // receives allShot with that shot.
        if (projectileArray.Length == 0)
        {
            magicButton.SetActive(false);
            iconCursor.gameObject.AddComponent(typeof(Rigidbody));
            iconCursor.tag = "trashIcon";
            endLevelAnchor.SendMessage("allShot", currentShot);
        }
    }

    /// <summary>
    /// Maps a projectile prefab to its icon prefab by reference; any other object gives null.
    /// </summary>
    public virtual GameObject getIconType(GameObject currentProjectile)
    {
        if (currentProjectile == stone)
        {
            return stoneIcon;
        }
        if (currentProjectile == chain)
        {
            return chainIcon;
        }
        if (currentProjectile == burst)
        {
            return burstIcon;
        }
        if (currentProjectile == bomb)
        {
            return bombIcon;
        }
        if (currentProjectile == gravityShot)
        {
            return gravityShotIcon;
        }
        if (currentProjectile == rainbowShot)
        {
            return rainbowShotIcon;
        }
        return null;
    }

    /// <summary>
    /// Same mapping as getIconType, but to the dummy shown on the catapult.
    /// </summary>
    public virtual GameObject getDummyType(GameObject currentProjectile)
    {
        if (currentProjectile == stone)
        {
            return stoneDummy;
        }
        if (currentProjectile == chain)
        {
            return chainDummy;
        }
        if (currentProjectile == burst)
        {
            return burstDummy;
        }
        if (currentProjectile == bomb)
        {
            return bombDummy;
        }
        if (currentProjectile == gravityShot)
        {
            return gravityShotDummy;
        }
        if (currentProjectile == rainbowShot)
        {
            return rainbowShotDummy;
        }
        return null;
    }

    public virtual IEnumerator waitForRotationCompleteToSetParent()
    {
        while (rotationState < 1)
        {
            yield return null;
        }

        // Once rotation has settled, the bonus icon moves to the cursor slot, joins the arc and
        // becomes visible, and the bonus shot anchor is told to disable.
        iconArray[0].transform.position = iconCursor.transform.position;
        iconArray[0].transform.parent = nextShotAnchor.transform;
        iconArray[0].SetActive(true);
        GameObject.FindGameObjectWithTag("bonusShotAnchor").SendMessage("disable");
    }

    public virtual void rotate(int way)
    {
        rotationState = 0;
        // The target is taken from the current angle: at 40 degrees, rotate(-1) sets 20. Update
        // then eases toward it.
        nextRotationAngle = nextShotAnchor.transform.localEulerAngles.z + iconGapAngle * way;
    }

    public virtual void setLevelWon()
    {
        levelWon = true;
    }
}
