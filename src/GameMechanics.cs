/*
 * Bundles the deduction and time-limit flags with the image colour and audio type into one value.
 */
using UnityEngine;

public class GameMechanics : MonoBehaviour {
    public bool minDeduction;
    public bool maxTimeLimit;
    public string imageColor;
    public string audioType;

    public GameMechanics(bool minD, bool maxT, string color, string type)
    {
        minDeduction = minD;
        maxTimeLimit = maxT;
        imageColor = color;
        audioType = type;
    }
}
