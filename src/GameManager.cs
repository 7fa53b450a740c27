/*
 * Handles two-click ball moves between cups and the win sequence. A left click raycasts against
 * CupsLayer. With nothing held, it lifts the top child of the hit cup, retags it "Selected" and
 * parents it to this object. The next click on a cup with fewer than four children drops the ball
 * on top there. Each frame it also polls the listed CupsManagers and, the first time one reports
 * LevelCompleted, plays the win effects and starts the delayed menu coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("Settings")]
    private bool selected = false;
    private int ClickCount;
    private int NumberofSpheres;
    private bool completed;

    [Header("Cups")]
    public List<CupsManager> Cups;
    public LayerMask CupsLayer;

    [Header("UI")]
    public GameObject CompletedMenu;

    [Header("Partical effects")]
    public GameObject ConeffetiPartical;

    [Header("SFX")]
    public AudioClip Putting;
    public AudioClip Succeed;
    AudioSource AS;
    // Start is called before the first frame update
    void Start()
    {
        NumberofSpheres = GameObject.FindGameObjectsWithTag("Sphere").Length;
        AS = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < Cups.Count; i++)
        {
            if (Cups[i].LevelCompleted)
            {
                // completed keeps the confetti, sound and coroutine to a single run, since several
                // cups can report LevelCompleted on the same and later frames.
                if (!completed)
                {
                    ConeffetiPartical.SetActive(true);
                    AS.PlayOneShot(Succeed);
                    StartCoroutine(ShowCompletedMenu());
                    completed = true;
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            bool SelectRaycast = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, CupsLayer);
            if (!SelectRaycast) return;
            var childCount = hit.transform.childCount;
            // With nothing held, an empty cup has no top ball to lift.
            if (!selected && childCount == 0) return;
            if (SelectRaycast && !selected)
            {
                // Resets any earlier "Selected" tag back to "Sphere", so FindGameObjectWithTag
                // below finds only the ball lifted now.
                for (int i = 0; i < NumberofSpheres; i++)
                {
                    var selectedSpheres = GameObject.FindGameObjectsWithTag("Selected");
                    if (selectedSpheres.Length != 0)
                    {
                        selectedSpheres[i].gameObject.transform.tag = "Sphere";
                    }
                }
                // SetParent appends a dropped ball as the last child, so the last index is the top
                // of the cup's stack.
                hit.transform.GetChild(childCount - 1).gameObject.transform.tag = "Selected";
                hit.transform.GetChild(childCount - 1).gameObject.transform.SetParent(gameObject.transform);
                selected = true;
            }

            var selectedsphere = GameObject.FindGameObjectWithTag("Selected");
            // Runs on every cup click and lifts the held ball to y 2, whether this click picked it
            // up or is trying to drop it.
            selectedsphere.transform.position = new Vector3(selectedsphere.transform.position.x, 2f, selectedsphere.transform.position.z);

            if (SelectRaycast)
            {
                ClickCount += 1;
            }

            // Clamped at 2: the pick-up click makes 1 and the next click makes 2. A failed drop
            // onto a full cup leaves it at 2, so any later click can still drop.
            if (ClickCount > 2)
            {
                ClickCount = 2;
            }

            if (SelectRaycast && selected && ClickCount == 2 && childCount < 4)
            {
                if (childCount == 0) //put in empty cup
                {
                    selectedsphere.gameObject.transform.position = new Vector3(hit.transform.position.x, 0.45f, hit.transform.position.z);
                    if (!completed)
                    {
                        AS.PlayOneShot(Putting);
                    }

                }
                if (childCount > 0 && childCount < 4)
                {
                    // Stacks 0.4 above the current top ball; for example, a top ball at y 0.85
                    // puts the new one at 1.25.
                    selectedsphere.gameObject.transform.position = new Vector3(hit.transform.position.x, hit.transform.GetChild(childCount - 1).gameObject.transform.position.y + 0.4f, hit.transform.position.z);
                    if (!completed)
                    {
                        AS.PlayOneShot(Putting);
                    }
                }
                selectedsphere.gameObject.transform.SetParent(hit.transform);
                selected = false;
                ClickCount = 0;

            }

        }
    }

    IEnumerator ShowCompletedMenu()
    {
        yield return new WaitForSeconds(2f);
        CompletedMenu.SetActive(true);
        Debug.LogError("胜利结算");
        SDKManager.GetInstance().AdShowRequest_Unity(4,2001);
    }
}
