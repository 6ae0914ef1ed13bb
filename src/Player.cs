/*
 * Holds one player's saved state: name, previous score, three previous probabilities, three
 * pairwise likelihood ratios, an achievement estimate, and counts of correct and incorrect
 * answers.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    public string playerName;
    public string prevScore;
    public float prevProbA;
    public float prevProbB;
    public float prevProbC;
    public float likeliRatioBC;
    public float likeliRatioAB;
    public float likeliRatioAC;
    public float achievEstimate;
    public int numOfCorrectAns;
    public int numOfIncorrectAns;
    /// <summary>
    /// The parameter order differs from the field order: the two answer counts come ninth and
    /// tenth, and achievEstimate comes last, so positional callers must follow this signature.
    /// </summary>
    public Player (string name, string prevScore, float prevProbA, float prevProbB, float prevProbC, float likeliRatioBC, float likeliRatioAB, float likeliRatioAC, int numOfCorrectAns, int numOfIncorrectAns, float achievEstimate) {
        playerName = name;
        this.prevScore = prevScore;
        this.prevProbA = prevProbA;
        this.prevProbB = prevProbB;
        this.prevProbC = prevProbC;
        this.likeliRatioBC = likeliRatioBC;
        this.likeliRatioAB = likeliRatioAB;
        this.likeliRatioAC = likeliRatioAC;
        this.achievEstimate = achievEstimate;
        this.numOfCorrectAns = numOfCorrectAns;
        this.numOfIncorrectAns = numOfIncorrectAns;
    }
}
