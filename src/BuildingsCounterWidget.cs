/*
 * Holds Inspector references for one task counter: icon objects, a task image, a counter text and
 * an animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingsCounterWidget : MonoBehaviour {
    public GameObject imgHouses;
    public GameObject imgCars;
    public GameObject imgDefault;
    public GameObject imgBoats;
    public GameObject imgCopters;
    public Image imgTask;
    public Text raizedCounter;

    public Animator anim;
}
