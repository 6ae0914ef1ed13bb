/*
 * Runs an adaptive quiz that sorts a player into grade A, B or C from their answers. Each pick
 * works out which pair of grades is hardest to tell apart, sorts the working pool by the matching
 * utility and hands out the top item, either singly or in batches of nine topped up with earlier
 * misses. Each answer multiplies per-grade running probabilities by the item's conditional
 * probabilities, rebuilds three likelihood ratios, moves the achievement estimate one item step
 * and recomputes every utility. test then checks the ratios against thresholds or forces a grade
 * after MTL answers, shows the grade through SuperScript and switches to training. State is shared
 * through static fields and appended to a per-player log file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.IO;


public class CATSelectEngine : MonoBehaviour
{
    public int randomizationNum = 5;
    /// <summary>
    /// Questions still allowed this session. Each selectQuestion call uses one, and at zero it
    /// returns a placeholder whose question is null.
    /// </summary>
    public int sessionNum = 21;
    /// <summary>
    /// Answer count at which test forces the nearest grade instead of waiting for a ratio
    /// threshold.
    /// </summary>
    public int MTL = 10;
    /// <summary>
    /// Minimum answers before the ratio test may award grade C. A and B have no such floor.
    /// </summary>
    public int minTL = 7;

    /// <summary>
    /// Ratio thresholds. LB_ values are lower bounds a ratio must reach and UB_ values are upper
    /// bounds it must not exceed. test uses them to award grades, and chooseUtility uses them to
    /// measure the distance to each grade.
    /// </summary>
    public float LB_AB;
    public float UB_BA;
    public float LB_BC;
    public float UB_CB;
    public float LB_AC;
    public float UB_CA;

    /// <summary>
    /// Distances from the current ratios to the A, B and C threshold regions, summed over two terms
    /// each and recomputed by chooseUtility. The smallest, which may be negative, marks the nearest
    /// grade.
    /// </summary>
    public float dA;
    public float dB;
    public float dC;
    /// <summary>
    /// Pair of grades the next pick should separate: "AB", "AC", "BC" or "A". sortUtility maps it
    /// to a Uij field, and any other value leaves myPool's order unchanged.
    /// </summary>
    public string testUij;

    public static SuperScript superScript;
    /// <summary>
    /// player, pool and myPool are not created in this class, so they must be assigned before Start
    /// runs.
    /// </summary>
    public static Player player;
    public static List<Item> pool;
    /// <summary>
    /// Working list of items still available. selectQuestion removes each item it hands out, while
    /// pool stays the full source that replenish rebuilds from.
    /// </summary>
    public static List<Item> myPool;
    public bool initiationPhase;
    /// <summary>
    /// Item last handed out or matched by question text. The answer handlers read its conditional
    /// probabilities.
    /// </summary>
    public static Item selectedItem;
    public static List<Item> selectedItems;
    /// <summary>
    /// Incorrectly answered items in first-in, first-out order, served again by selectWrongAnswer.
    /// </summary>
    public static Queue<Item> wrongAnsQueue;

    /// <summary>
    /// Cursor into myPool for selectExtra. It wraps to 0 when it reaches myPool.Count.
    /// </summary>
    public int extra;
    /// <summary>
    /// False while grading. Once test decides a grade it becomes true, so the handlers skip test
    /// and chooseUtility stops changing testUij.
    /// </summary>
    public bool training;

    public void Awake()
    {
        // For the CAT Select Engine, 
        // DontDestroyOnLoad ensures that the gameObject this script
        // is attached to does not get unloaded when new scenes are loaded.
        DontDestroyOnLoad(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Starting order of easiest first. It stays in place whenever testUij matches no case in
        // sortUtility.
        myPool.Sort((x, y) => y.correctAnsProb.CompareTo(x.correctAnsProb));
        superScript = GameObject.Find("SuperScript").GetComponent<SuperScript>();
        // chooseUtility must run before sortUtility, because the sort reads the testUij it sets.
        chooseUtility();
        sortUtility();
        wrongAnsQueue = new Queue<Item>();
        training = false;
        // Integer truncation, so 21 sessions give 10.
        MTL = (int)(0.5f * sessionNum);
        minTL = 7;
    }


    public Item selectQuestion()
    {
        // Checked before the decrement, so sessionNum never goes below zero.
        if (sessionNum == 0)
        {
            return new Item {question = null};
        }
        sessionNum -= 1;
        // Recomputed on every pick because the last answer changed the ratios and utilities.
        chooseUtility();
        sortUtility();
        // An empty myPool makes this index throw. selectNineQuestions checks Count before calling.
        Item picked = myPool[0];
        selectedItem = new Item(
            picked.question.question, picked.question.correct,
            picked.question.wrong1, picked.question.wrong2, 
            picked.question.wrong3, picked.correctAnsProb, 
            picked.correctAnsAProb, picked.incorrectAnsAProb,
            picked.correctAnsBProb, picked.incorrectAnsBProb,
            picked.correctAnsCProb, picked.incorrectAnsCProb,
            picked.DiCB, picked.DiBA, picked.DiCA, picked.Iij,
            picked.Uij_CB, picked.Uij_BA, picked.Uij_CA, picked.UijA
            );

        // Removing the original means each item is asked at most once until myPool is refilled.
        myPool.RemoveAt(0);
        // AppendAllText creates the file but not its folders, so the player's directory must
        // already exist.
        File.AppendAllText("Assets/Games/" + SuperScript.gameName + "/Players/" + player.playerName + "/LoggingData.txt", selectedItem.question.question + Environment.NewLine);
        Debug.Log(selectedItem.ToString());
        return selectedItem;
    }

    // Selects 9 questions, topped up with previously missed ones when the pool runs short.
    public List<Item> selectNineQuestions()
    {
        // A fresh list on every call, so unanswered items from the previous batch can no longer be
        // matched by text.
        selectedItems = new List<Item>();
        // The loop stops early when the pool runs dry or the session's turns are spent, so fewer
        // than nine fresh items can be collected.
        for (int i = 0; i < 9 && myPool.Count != 0 && sessionNum != 0; i++)
        {
            selectQuestion();
            selectedItems.Add(selectedItem);
        }

        if (selectedItems.Count < 9)
        {
            List<Item> wrongAnsList = new List<Item>();
            // Example: 6 fresh items and a queue of 2 give two earlier misses plus one placeholder
            // with a null question. None of these top-ups enter selectedItems.
            for (int j = selectedItems.Count; j < 9; j++)
            {
                Item possWrongAns = selectWrongAnswer();
                wrongAnsList.Add(possWrongAns);
            }

            return selectedItems.Concat(wrongAnsList).ToList();
        }

        return selectedItems;
    }

    public void answeredCorrect()
    {
        Debug.Log("CORRECT");
        File.AppendAllText("Assets/Games/" + SuperScript.gameName + "/Players/" + player.playerName + "/LoggingData.txt", "CORRECT" + Environment.NewLine);

        // Running product per grade. For example, 0.5 times correctAnsAProb 0.9 gives 0.45 for A,
        // and 0.5 times 0.6 gives 0.3 for B, so likeliRatioAB becomes 1.5.
        player.prevProbA *= selectedItem.correctAnsAProb;
        player.prevProbB *= selectedItem.correctAnsBProb;
        player.prevProbC *= selectedItem.correctAnsCProb;

        player.likeliRatioAB = player.prevProbA / player.prevProbB;
        player.likeliRatioAC = player.prevProbA / player.prevProbC;
        player.likeliRatioBC = player.prevProbB / player.prevProbC;

        player.numOfCorrectAns += 1;
        // The estimate must change before recaliberate, because every utility is measured from it.
        updateAchievEstimate(true);

        recaliberate();
        // During training, answers still move the estimate and utilities, but the grade is not
        // retested.
        if (training)
        {
            return;
        }
        test();
    }

    public void answeredIncorrect()
    {
        Debug.Log("INCORRECT");
        File.AppendAllText("Assets/Games/" + SuperScript.gameName + "/Players/" + player.playerName + "/LoggingData.txt", "INCORRECT" + Environment.NewLine);

        player.prevProbA *= selectedItem.incorrectAnsAProb;
        player.prevProbB *= selectedItem.incorrectAnsBProb;
        player.prevProbC *= selectedItem.incorrectAnsCProb;

        player.likeliRatioAB = player.prevProbA / player.prevProbB;
        player.likeliRatioAC = player.prevProbA / player.prevProbC;
        player.likeliRatioBC = player.prevProbB / player.prevProbC;

        player.numOfIncorrectAns += 1;
        updateAchievEstimate(false);

        // A new Item built from the answered one, so it can be served again as a batch top-up.
        wrongAnsQueue.Enqueue(new Item(selectedItem.question.question, 
                                        selectedItem.question.correct, 
                                        selectedItem.question.wrong1,
                                        selectedItem.question.wrong2,
                                        selectedItem.question.wrong3,
                                        selectedItem.correctAnsProb,
                                        selectedItem.correctAnsAProb,
                                        selectedItem.incorrectAnsAProb,
                                        selectedItem.correctAnsBProb,
                                        selectedItem.incorrectAnsBProb,
                                        selectedItem.correctAnsCProb,
                                        selectedItem.incorrectAnsCProb,
                                        selectedItem.DiCB,
                                        selectedItem.DiBA,
                                        selectedItem.DiCA,
                                        selectedItem.Iij,
                                        selectedItem.Uij_CB,
                                        selectedItem.Uij_BA,
                                        selectedItem.Uij_CA,
                                        selectedItem.UijA
                                    ));
        recaliberate();
        if (training)
        {
            return;
        }
        test();
    }

    /// <summary>
    /// Moves achievEstimate one step through the correctAnsProb values in myPool. It re-sorts
    /// myPool as a side effect and needs myPool to be non-empty.
    /// </summary>
    private void updateAchievEstimate(bool ans) 
    {
        Debug.Log("old achievEstimate = " + player.achievEstimate);
        float oneThreeFilter;
        // Training after an A grade plus a wrong answer: with the pool sorted high to low, the
        // last value still at or above the estimate wins. That keeps the estimate if an item
        // matches it exactly, and otherwise snaps it to the next value above.
        if (training && player.prevScore == "A" && !ans)
        {
            myPool.Sort((x, y) => y.correctAnsProb.CompareTo(x.correctAnsProb));
            oneThreeFilter = myPool[0].correctAnsProb;
            for (int i = 0; i < myPool.Count; i++)
            {
                if (myPool[i].correctAnsProb >= player.achievEstimate)
                {
                    oneThreeFilter = myPool[i].correctAnsProb;
                }
            }
            player.achievEstimate = oneThreeFilter;
            // This return skips the log of the new value below.
            return;
        }
        else if (ans)
        {
            // Correct answer: ascending order, so the loop ends on the largest value below the
            // estimate. With values 0.2, 0.4, 0.6 and 0.8 and an estimate of 0.6, the result is
            // 0.4. If nothing is lower, the lowest value is kept.
            myPool.Sort((x, y) => x.correctAnsProb.CompareTo(y.correctAnsProb));

            oneThreeFilter = myPool[0].correctAnsProb;
            for (int i = 0; i < myPool.Count; i++)
            {
                if (myPool[i].correctAnsProb < player.achievEstimate)
                {
                    oneThreeFilter = myPool[i].correctAnsProb;
                }
            }
            player.achievEstimate = oneThreeFilter;
        }
        else
        {
            // Wrong answer: descending order, so the loop ends on the smallest value above the
            // estimate. With an estimate of 0.6, the result is 0.8. If nothing is higher, the
            // highest value is kept.
            myPool.Sort((x, y) => y.correctAnsProb.CompareTo(x.correctAnsProb));
            oneThreeFilter = myPool[0].correctAnsProb;
            for (int i = 0; i < myPool.Count; i++)
            {
                if (myPool[i].correctAnsProb > player.achievEstimate)
                {
                    oneThreeFilter = myPool[i].correctAnsProb;
                }
            }
            player.achievEstimate = oneThreeFilter;
        }
        Debug.Log("new achievEstimate = " + oneThreeFilter);
    }

    public void answeredCorrect(string questionText)
    {
        bool foundIt = false;
        // selectedItems is only created by selectNineQuestions, so that must have run first.
        if (selectedItems.Count == 0)
        {
            return;
        }
        for (int i = 0; i < selectedItems.Count; i++)
        {
            // If several items share the same text, the last match wins.
            if (selectedItems[i].question.question == questionText)
            {
                foundIt = true;
                selectedItem = selectedItems[i];
            }
        }

        if (!foundIt)
        {
            return;
        }

        // Removing the item stops the same question being scored twice from one batch.
        selectedItems.Remove(selectedItem);

        player.prevProbA *= selectedItem.correctAnsAProb;
        player.prevProbB *= selectedItem.correctAnsBProb;
        player.prevProbC *= selectedItem.correctAnsCProb;

        player.likeliRatioAB = player.prevProbA / player.prevProbB;
        player.likeliRatioAC = player.prevProbA / player.prevProbC;
        player.likeliRatioBC = player.prevProbB / player.prevProbC;

        player.numOfCorrectAns += 1;
        updateAchievEstimate(true);

        recaliberate();
        if (training)
        {
            return;
        }
        test();
    }

    public void answeredIncorrect(string questionText)
    {
        bool foundIt = false;
        if (selectedItems.Count == 0)
        {
            return;
        }
        for (int i = 0; i < selectedItems.Count; i++)
        {
            if (selectedItems[i].question.question == questionText)
            {
                foundIt = true;
                selectedItem = selectedItems[i];
            }
        }

        if (!foundIt)
        {
            return;
        }

        selectedItems.Remove(selectedItem);

        player.prevProbA *= selectedItem.incorrectAnsAProb;
        player.prevProbB *= selectedItem.incorrectAnsBProb;
        player.prevProbC *= selectedItem.incorrectAnsCProb;

        player.likeliRatioAB = player.prevProbA / player.prevProbB;
        player.likeliRatioAC = player.prevProbA / player.prevProbC;
        player.likeliRatioBC = player.prevProbB / player.prevProbC;

        player.numOfIncorrectAns += 1;

        updateAchievEstimate(false);

        wrongAnsQueue.Enqueue(new Item(selectedItem.question.question,
                                        selectedItem.question.correct,
                                        selectedItem.question.wrong1,
                                        selectedItem.question.wrong2,
                                        selectedItem.question.wrong3,
                                        selectedItem.correctAnsProb,
                                        selectedItem.correctAnsAProb,
                                        selectedItem.incorrectAnsAProb,
                                        selectedItem.correctAnsBProb,
                                        selectedItem.incorrectAnsBProb,
                                        selectedItem.correctAnsCProb,
                                        selectedItem.incorrectAnsCProb,
                                        selectedItem.DiCB,
                                        selectedItem.DiBA,
                                        selectedItem.DiCA,
                                        selectedItem.Iij,
                                        selectedItem.Uij_CB,
                                        selectedItem.Uij_BA,
                                        selectedItem.Uij_CA,
                                        selectedItem.UijA
                                    ));
        recaliberate();
        if (training)
        {
            return;
        }
        test();
    }

    private void recaliberate()
    {
        foreach (var item in myPool)
        {
            float Iij = Math.Abs(item.correctAnsProb - player.achievEstimate);
            // The tiny addend keeps the division finite when an item's probability equals the
            // estimate. For example, DiBA 0.3 at distance 0.1 gives about 3, so close,
            // discriminating items rank first.
            float U_CB = item.DiCB / (Iij + 0.0000001f);
            float U_BA = item.DiBA / (Iij + 0.0000001f);
            float U_CA = item.DiCA / (Iij + 0.0000001f);
            // The A-only utility uses incorrectAnsAProb in place of a Di field.
            float U_A = item.incorrectAnsAProb / (Iij + 0.0000001f);

            item.Iij = Iij;
            item.Uij_CB = U_CB;
            item.Uij_BA = U_BA;
            item.Uij_CA = U_CA;
            item.UijA = U_A;
        }
    }

    private void test()
    {
        // The forced decision: once MTL answers are in, the nearest grade by distance wins even if
        // no threshold has been reached.
        if (player.numOfCorrectAns + player.numOfIncorrectAns >= MTL)
        {
            chooseUtility();
            float[] allDs = { dA, dB, dC };
            float small = dA;
            for (int i = 0; i < allDs.Length; i++)
            {
                if (allDs[i] < small)
                {
                    small = allDs[i];
                }
            }

            // Equality checks run in the order A, then B, so ties go to the better grade.
            if (small == dA)
            {
                player.prevScore = "A";
                superScript.displayGrade("A");
                // Fixes the utility used while training: "A" for an A grade, "AB" for B and "BC"
                // for C.
                testUij = "A";
                training = true;
                File.AppendAllText("Assets/Games/" + SuperScript.gameName + "/Players/" + player.playerName + "/LoggingData.txt", "A student" + Environment.NewLine);
            }
            else if (small == dB)
            {
                player.prevScore = "B";
                superScript.displayGrade("B");
                testUij = "AB";
                training = true;
                File.AppendAllText("Assets/Games/" + SuperScript.gameName + "/Players/" + player.playerName + "/LoggingData.txt", "B student" + Environment.NewLine);
            }
            else
            {
                player.prevScore = "C";
                superScript.displayGrade("C");
                testUij = "BC";
                training = true;
                File.AppendAllText("Assets/Games/" + SuperScript.gameName + "/Players/" + player.playerName + "/LoggingData.txt", "C student" + Environment.NewLine);
            }
        }
        else if (player.likeliRatioAB >= LB_AB && player.likeliRatioAC >= LB_AC)
        {
            // Reached when both of A's lower bounds are met before MTL.
            File.AppendAllText("Assets/Games/" + SuperScript.gameName + "/Players/" + player.playerName + "/LoggingData.txt", "A student" + Environment.NewLine);
            player.prevScore = "A";
            superScript.displayGrade("A");
            testUij = "A";
            training = true;
        }
        else if (player.likeliRatioBC >= LB_BC && player.likeliRatioAB <= UB_BA)
        {
            File.AppendAllText("Assets/Games/" + SuperScript.gameName + "/Players/" + player.playerName + "/LoggingData.txt", "B student" + Environment.NewLine);
            player.prevScore = "B";
            superScript.displayGrade("B");
            testUij = "AB";
            training = true;
        }
        else if (player.likeliRatioBC <= UB_CB && player.likeliRatioAC <= UB_CA && player.numOfCorrectAns + player.numOfIncorrectAns >= minTL)
        {
            // C also needs minTL answers. If no branch matches, nothing changes and questioning
            // continues.
            File.AppendAllText("Assets/Games/" + SuperScript.gameName + "/Players/" + player.playerName + "/LoggingData.txt", "C student" + Environment.NewLine);
            player.prevScore = "C";
            superScript.displayGrade("C");
            testUij = "BC";
            training = true;
        }
    }

    private void replenish() {
        myPool.Clear();
        foreach (Item item in pool) 
        {
            // Utilities are written into pool's own items, and then a new Item built from those
            // fields is added to myPool.
            float Iij = Math.Abs(item.correctAnsProb - player.achievEstimate);
            float U_CB = item.DiCB / (Iij + 0.0000001f);
            float U_BA = item.DiBA / (Iij + 0.0000001f);
            float U_CA = item.DiCA / (Iij + 0.0000001f);
            float U_A = item.incorrectAnsAProb / (Iij + 0.0000001f);

            item.Iij = Iij;
            item.Uij_CB = U_CB;
            item.Uij_BA = U_BA;
            item.Uij_CA = U_CA;
            item.UijA = U_A;

            myPool.Add( new Item(item.question.question, item.question.correct, 
                                        item.question.wrong1,item.question.wrong2,
                                        item.question.wrong3, item.correctAnsProb,
                                        item.correctAnsAProb, item.incorrectAnsAProb,
                                        item.correctAnsBProb, item.incorrectAnsBProb,
                                        item.correctAnsCProb, item.incorrectAnsCProb,
                                        item.DiCB, item.DiBA, item.DiCA, item.Iij,
                                        item.Uij_CB, item.Uij_BA, item.Uij_CA, item.UijA)
                                        );
        }
    }

    private void restart()
    {
        // Resets counters, equal 0.5 priors and ratios of 1, so the next session starts undecided.
        sessionNum = 21;
        training = false;
        player.prevProbA = 0.5f;
        player.prevProbB = 0.5f;
        player.prevProbC = 0.5f;

        player.likeliRatioBC = 1;
        player.likeliRatioAB = 1;
        player.likeliRatioAC = 1;

        player.numOfCorrectAns = 0;
        player.numOfIncorrectAns = 0;

        // Ascending sort, so the fractional indices below pick quantiles of correctAnsProb.
        pool.Sort((x, y) => x.correctAnsProb.CompareTo(y.correctAnsProb));

        switch (player.prevScore)
        {
            case "A":
                // With 20 items, a previous A starts at index 5, B at 10, and C or no grade at 15.
                player.achievEstimate = pool[(int)(0.25f * pool.Count)].correctAnsProb;
                break;
            case "B":
                player.achievEstimate = pool[(int)(0.50f * pool.Count)].correctAnsProb;
                break;
            default:
                player.achievEstimate = pool[(int)(0.75f * pool.Count)].correctAnsProb;
                break;
        }

        // replenish already computes the utilities, so recaliberate repeats the same values on the
        // new copies.
        replenish();
        recaliberate();
    }

    // returns an item with wrong answers from a previously answered question.
    public Item selectWrongAnswer() 
    {
        if (wrongAnsQueue.Count != 0)
        {
            return wrongAnsQueue.Dequeue();
        }
        // Placeholder with a null question when nothing is queued. Callers must check question for
        // null.
        return new Item { question = null };
    }

    /// <summary>
    /// Unlike selectQuestion, this returns the item at the cursor without removing it or using up
    /// sessionNum.
    /// </summary>
    private Item selectExtra()
    {
        chooseUtility();
        sortUtility();
        // Checked before indexing, so the cursor wraps to the top of the freshly sorted pool.
        if (extra == myPool.Count)
        {
            extra = 0;
        }
        Item picked = myPool[extra];

        extra++;

        return new Item(picked.question.question, picked.question.correct,
                            picked.question.wrong1, picked.question.wrong2,
                            picked.question.wrong3, picked.correctAnsProb,
                            picked.correctAnsAProb, picked.incorrectAnsAProb,
                            picked.correctAnsBProb, picked.incorrectAnsBProb,
                            picked.correctAnsCProb, picked.incorrectAnsCProb,
                            picked.DiCB, picked.DiBA, picked.DiCA, picked.Iij,
                            picked.Uij_CB, picked.Uij_BA, picked.Uij_CA, picked.UijA);
    }

    private void chooseUtility() 
    {
        // Example: LB_AB 2 with ratio 1.2 leaves 0.8, and LB_AC 2 with ratio 1.8 leaves 0.2, so dA
        // is 1.0.
        dA = LB_AB - player.likeliRatioAB + (LB_AC - player.likeliRatioAC);
        dB = LB_BC - player.likeliRatioBC + (player.likeliRatioAB - UB_BA);
        dC = player.likeliRatioBC - UB_CB + (player.likeliRatioAC - UB_CA);

        string highest;
        float[] allDs = { dA, dB, dC };
        float small = dA; 
        for (int i = 0; i < allDs.Length; i++)
        {
            if (allDs[i] < small)
            {
                small = allDs[i];
            }
        }

        if (small == dA)
        {
            highest = "A";

        }
        else if (small == dB)
        {

            highest = "B";
        }
        else
        {
            highest = "C";
        }

        // During training, testUij stays at the value test fixed.
        if (!training)
        {
            switch (highest)
            {
                case "A":
                    // Targets whichever of the grade's two conditions is further from being met.
                    // In the example above, the 0.8 gap beats 0.2, so the pick is "AB".
                    if (LB_AB - player.likeliRatioAB > (LB_AC - player.likeliRatioAC))
                    {
                        testUij = "AB";
                    }
                    else
                    {
                        testUij = "AC";
                    }
                    break;
                case "B":
                    if (LB_BC - player.likeliRatioBC > (player.likeliRatioAB - UB_BA))
                    {
                        testUij = "BC";
                    }
                    else
                    {
                        testUij = "AB";
                    }
                    break;
                case "C":
                    if (player.likeliRatioBC - UB_CB > (player.likeliRatioAC - UB_CA))
                    {
                        testUij = "BC";
                    }
                    else
                    {
                        testUij = "AC";
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Every case sorts highest utility first, so selectQuestion's myPool[0] is the best item.
    /// </summary>
    private void sortUtility()
    {
        Debug.Log("testUij = " + testUij);
        switch (testUij)
        {
            case "AC":
                myPool.Sort((x, y) => y.Uij_CA.CompareTo(x.Uij_CA));
                break;
            case "AB":
                myPool.Sort((x, y) => y.Uij_BA.CompareTo(x.Uij_BA));
                break;
            case "BC":
                myPool.Sort((x, y) => y.Uij_CB.CompareTo(x.Uij_CB));
                break;
            case "A":
                myPool.Sort((x, y) => y.UijA.CompareTo(x.UijA));
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
