/*
 * A utility's score value, 10 by default.
 */
using UnityEngine;

public class UtilityController : MonoBehaviour
{
    public int scoreValue = 10;
}
