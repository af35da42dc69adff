/*
 * Shows every tutorial object at start while PlayerPrefs "Tut" is 0, which is also its default
 * when unset. DisableTut hides them all.
 */
using UnityEngine;

public class TutScript : MonoBehaviour
{
    public GameObject[] tutObjs;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("Tut") == 0)
        {
            foreach (GameObject go in tutObjs)
            {
                go.SetActive(true);
            }
        }

    }


    public void DisableTut()
    {
        foreach(GameObject go in tutObjs)
        {
            go.SetActive(false);
        }
    }
}
