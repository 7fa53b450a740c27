/*
 * Marks a cup as full when it holds exactly four children whose MeshRenderer materials share one
 * color, by retagging it "Player". The static FullCupsCount is recounted from those tags each
 * frame and compared with the expected cup count, and GameManager polls the resulting
 * LevelCompleted.
 */
using UnityEngine;

public class CupsManager : MonoBehaviour
{
    public static int FullCupsCount;

    private bool allow = false;

    [HideInInspector]
    public bool LevelCompleted;

    private int CupsCount;
    // Start is called before the first frame update
    void Start()
    {
        FullCupsCount = 0;
        // Assumes four spheres per cup: 12 spheres give CupsCount 3, so three "Player"-tagged cups
        // complete the level.
        CupsCount = GameObject.FindGameObjectsWithTag("Sphere").Length / 4;
    }

    // Update is called once per frame
    void Update()
    {
        FullCupsCount = GameObject.FindGameObjectsWithTag("Player").Length;

        if(this.gameObject.transform.childCount == 4  &&  this.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().material.color == this.gameObject.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().material.color &&  this.gameObject.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().material.color ==  this.gameObject.transform.GetChild(2).gameObject.GetComponent<MeshRenderer>().material.color &&  this.gameObject.transform.GetChild(2).gameObject.GetComponent<MeshRenderer>().material.color == this.gameObject.transform.GetChild(3).gameObject.GetComponent<MeshRenderer>().material.color)
        {
            this.transform.tag = "Player";
        }
        else{
            this.transform.tag = "Cup";
        }

        // LevelCompleted is only ever set here, never cleared, so once true it stays true for this
        // object's lifetime.
        if(FullCupsCount == CupsCount)
        {
            LevelCompleted = true;
        }

       

    }
}
